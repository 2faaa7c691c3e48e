/*
 * Lobby booster equip panel. OnStart binds the slot widgets, cell label and list parent, then
 * hides the panel; the first Invalidate creates one list item per booster table row. Every
 * invalidate then rebinds the cell label, slots and items, and closing refreshes the lobby main
 * panel when it exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_Lobby_Booster : IPanel
{
	UILabel m_label_cell;
	Transform m_panel_list;
	bool m_is_binded_list = false;

	ListItem_Booster_Slot[] m_slots = new ListItem_Booster_Slot[DEF.EQUIP.MaxSlot_Booster];
	List<ListItem_Booster> m_list = new List<ListItem_Booster>();

	/// <summary>
	/// List layout: the first item sits at y 260 and each later one 180 lower, so the third is at
	/// -100.
	/// </summary>
	float m_begin_x = 0.0f;
	float m_begin_y = 260.0f;
	float m_step_y = 180;

	protected override void OnStart()
	{
		UI.AddPanel(this);
		
		BindUI();

		SetVisible(false, true);
	}
	
	void BindUI()
	{
		m_list.Clear();

		Transform slot = transform.FindChild("Group_Slot");
		m_slots[0] = slot.FindChild("Slot_1").GetComponent<ListItem_Booster_Slot>();
		m_slots[1] = slot.FindChild("Slot_2").GetComponent<ListItem_Booster_Slot>();

        Transform bottom = transform.FindChild("Group_Bottom");
		m_label_cell = bottom.FindChild("Group_Cell").FindChild("Label_Value").GetComponent<UILabel>();
		m_panel_list = transform.FindChild("Group_List");
	}

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_Equip_Booster");

		Invalidate();
	}

    protected override void OnClose()
	{
		if (UI.GetPanel<UIPanel_Lobby_Main>() != null)
		{
			UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
		}
	}

	protected override void OnInvalidate()
	{
		// Items are created only once; later invalidates only rebind them.
		if (m_is_binded_list == false)
        {
			m_is_binded_list = true;

			Vector3 list_pos = new Vector3(m_begin_x, m_begin_y, 0.0f);

			for (int i = 0; i < TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst.Count; ++i)
			{
				INFO.BoosterInfo info = TABLE.ITable<INFO.BOOSTER, INFO.BoosterInfo>.Inst.GetByIndex(i);
				ListItem_Booster item = UI.CreateListItem<ListItem_Booster>(m_panel_list, list_pos);
				item.Bind(info);

				m_list.Add(item);

				list_pos.y -= m_step_y;
			}
		}

		BindInfo();
	}

	void BindInfo()
	{
		m_label_cell.text = STRING.ToNumberString(ACCOUNT.Cell.Value);

		for (int i = 0; i < m_slots.Length; ++i)
		{
			m_slots[i].Bind();
		}

		for (int i = 0; i < m_list.Count; ++i)
		{
			m_list[i].Bind();
		}
	}
}
