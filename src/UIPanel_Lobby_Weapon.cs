/*
 * Lobby weapon equip panel. It caches the equip slot components and, on first invalidation,
 * creates one list item per weapon table entry stacked downward. Every invalidation then rebinds
 * the cell count, every slot and every list item. Closing rebinds the player's weapons and
 * refreshes the main lobby panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_Lobby_Weapon : IPanel
{
	Transform m_panel_list;

	ListItem_Weapon_Slot[] m_slots = new ListItem_Weapon_Slot[DEF.EQUIP.MaxSlot_Weapon];
	List<ListItem_Weapon> m_list = new List<ListItem_Weapon>();
	/// <summary>
	/// Keeps the weapon list from being created more than once, however often the panel is
	/// invalidated.
	/// </summary>
	bool m_is_binded_list;

	UILabel m_label_cell;

	float m_begin_y = 240;
	float m_begin_x;
	float m_step_y = 270;

	protected override void OnStart()
	{
		UI.AddPanel(this);
		BindUI();
		SetVisible(false, true);
	}

	void BindUI()
	{
		m_list.Clear();

		Transform t = transform.FindChild("Group_Slot");
		m_slots[0] = t.FindChild("Slot_1").GetComponent<ListItem_Weapon_Slot>();
		m_slots[1] = t.FindChild("Slot_2").GetComponent<ListItem_Weapon_Slot>();
		m_slots[2] = t.FindChild("Slot_3").GetComponent<ListItem_Weapon_Slot>();

		Transform g_bottom = transform.FindChild("Group_Bottom");
		m_label_cell = g_bottom.FindChild("Group_Cell").FindChild("Label_Value").GetComponent<UILabel>();

		m_panel_list = transform.FindChild("Group_List");
	}

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_Equip_Weapon");

		Invalidate();
	}

	protected override void OnClose()
	{
		if (null != SCENE.player)
			SCENE.player.BindWeapons();

		if (null != UI.GetPanel<UIPanel_Lobby_Main>())
			UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
	}

	protected override void OnInvalidate()
	{
		if (false == m_is_binded_list)
		{
			m_is_binded_list = true;

			// Items start at y = 240 and step down 270 each, so three weapons sit at 240, -30 and
			// -300.
			Vector3 pos = new Vector3(m_begin_x, m_begin_y, 0);
			for (int i = 0; i < TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst.Count; ++i)
			{
				INFO.WeaponInfo info = TABLE.ITable<INFO.WEAPON, INFO.WeaponInfo>.Inst.GetByIndex(i);

				ListItem_Weapon item = UI.CreateListItem<ListItem_Weapon>(m_panel_list, pos);
				item.Bind(info);

				m_list.Add(item);
				pos.y -= m_step_y;
			}
		}

		BindInfo();
	}

	/// <summary>
	/// Rebinding every slot and item on each open lets them reflect equip or cell changes made
	/// since the last one.
	/// </summary>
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
