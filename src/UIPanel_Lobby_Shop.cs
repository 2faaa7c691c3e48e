/*
 * Lobby shop panel listing purchasable cell packs in a horizontal strip. CheckList builds the
 * strip once billing is initialised. Next and Prev change the selected index and a target x, and
 * OnUpdate slides the strip toward that target. OnButton_Purchase buys the selected pack, then on
 * success credits and saves the cells, shows a message and refreshes the main lobby panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_Lobby_Shop : IPanel
{
	UILabel m_label_cell;
	GameObject m_label_nolist;
	Transform m_group_list;

	float m_current_pos_x;
	float m_dest_pos_x;

	float m_item_step_x = 512;

	int m_selected_index;

	List<ListItem_Shop_Cell> m_item_list = new List<ListItem_Shop_Cell>();

	/// <summary>
	/// Set on the first check that finds billing initialised. Later invalidations skip the list
	/// work entirely.
	/// </summary>
	bool m_is_binded;

	protected override void OnStart()
	{
		UI.AddPanel(this);
		BindUI();
		SetVisible(false, true);
	}

	void BindUI()
	{
		Transform t = transform.FindChild("Group_Cell");
		m_label_cell   = t.FindChild("Label_Value").GetComponent<UILabel>();
		m_label_nolist = transform.FindChild("Label_NoList").gameObject;

		m_group_list   = transform.FindChild("Group_List");
	}

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_Shop");

		Invalidate();
	}

	protected override void OnClose()
	{
		if (null != UI.GetPanel<UIPanel_Lobby_Main>())
			UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
	}

	protected override void OnInvalidate()
	{
		CheckList();
		BindInfo();
	}

	void CheckList()
	{
		// The "no list" label is shown while billing is not yet initialised.
		m_label_nolist.SetActive(false == MANAGER.IsInited_Billing);

		if (true == MANAGER.IsInited_Billing &&
		    false == m_is_binded)
		{
			m_is_binded = true;

			// Items are created only if none exist, one every 512 units along x. Otherwise the
			// existing ones are just rebound.
			if (m_item_list.Count == 0)
			{
				for (int i = 0; i < TABLE.ITable<INFO.CELL, INFO.CellInfo>.Inst.Count; ++i)
				{
					Vector3 pos = Vector3.zero;
					pos.x = i * m_item_step_x;

					ListItem_Shop_Cell item = UI.CreateListItem<ListItem_Shop_Cell>(m_group_list, pos);
					item.BindInfo(TABLE.ITable<INFO.CELL, INFO.CellInfo>.Inst[i]);
					m_item_list.Add(item);
				}
			}
			else
			{
				for (int i = 0; i < m_item_list.Count; ++i)
				{
					m_item_list[i].Bind();
				}
			}
		}
	}

	void BindInfo()
	{
		m_label_cell.text = STRING.ToNumberString(ACCOUNT.Cell.Value);
	}

	/// <summary>
	/// Moves toward the target at five times the remaining distance per second. From 0 to -512 it
	/// starts at 2560 units/s and slows as it nears. Min/Max clamp the step so it lands exactly on
	/// the target and stops.
	/// </summary>
	protected override void OnUpdate()
	{
		if (m_dest_pos_x != m_current_pos_x)
		{
			float delta = m_dest_pos_x - m_current_pos_x;

			// Sets a floor of 5 × 5 = 25 units/s, so the last few units do not take ever longer.
			if (Mathf.Abs(delta) < 5)
				delta = Mathf.Sign(delta) * 5;

			delta *= 5;

			if (delta > 0)
				m_current_pos_x = Mathf.Min(m_dest_pos_x, m_current_pos_x + delta * Time.deltaTime);
			else
				m_current_pos_x = Mathf.Max(m_dest_pos_x, m_current_pos_x + delta * Time.deltaTime);

			Vector3 position = m_group_list.transform.localPosition;
			position.x = m_current_pos_x;
			m_group_list.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Clamped to the last item. The target x is the negative of index × 512, so index 2 gives
	/// -1024.
	/// </summary>
	public void OnButton_Next()
	{
		if (m_selected_index < m_item_list.Count-1)
			m_selected_index ++;

		m_dest_pos_x = -m_selected_index * m_item_step_x;
	}

	public void OnButton_Prev()
	{
		if (m_selected_index > 0)
			m_selected_index --;

		m_dest_pos_x = -m_selected_index * m_item_step_x;
	}

	/// <summary>
	/// Does nothing when there is no network. Otherwise it shows the wait state, which the callback
	/// releases whether or not the purchase succeeded.
	/// </summary>
	public void OnButton_Purchase()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
			return;

		UI.Wait();

		INFO.CellInfo info = TABLE.ITable<INFO.CELL, INFO.CellInfo>.Inst.GetByIndex(m_selected_index);

		MANAGER.purchase(info.key, delegate(BillingResult billing_result)
		{
			UI.ReleaseWait();

			if (billing_result.isSuccess)
			{
				// Cells are credited and saved before the message and analytics. The consume
				// request comes last, and its result is ignored.
				ACCOUNT.Cell.Base += info.cells;
				SAVE.Save();

				string message = TEXT.Message["BILLING_COMPLETE"] + "\n\n" + 
					STRING.ToNumberString(info.cells) + " cells";
				
				UI.MessageBoxString
				(
					message,
					null
				);

				UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();

				MANAGER.Analytics_Purchase(info, billing_result);
				MANAGER.Analytics_Event("Lobby", "Billing_Success", info.key);

				MANAGER.consume(info.key, delegate(BillingResult consume_result)
				{
				});
			}
		});
	}
}
