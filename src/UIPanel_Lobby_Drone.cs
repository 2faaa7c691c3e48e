/*
 * Lobby drone equip panel, built the same way as the booster panel but with three slots. The drone
 * list is created on the first Invalidate and rebound on each one after that. Closing rebinds the
 * scene player's drones when a player exists, then refreshes the lobby main panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_Lobby_Drone : IPanel
{
	UILabel m_label_cell;
	Transform m_panel_list;
    bool m_is_binded_list = false;

	ListItem_Drone_Slot[] m_slots = new ListItem_Drone_Slot[DEF.EQUIP.MaxSlot_Drone];
	List<ListItem_Drone> m_list = new List<ListItem_Drone>();

    /// <summary>
    /// First item at y 250, each later one 210 lower, so the second is at 40.
    /// </summary>
    float m_begin_x = 0.0f;
	float m_begin_y = 250.0f;
	float m_step_y = 210;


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
		m_slots[0] = slot.FindChild("Slot_1").GetComponent<ListItem_Drone_Slot>();
		m_slots[1] = slot.FindChild("Slot_2").GetComponent<ListItem_Drone_Slot>();
        m_slots[2] = slot.FindChild("Slot_3").GetComponent<ListItem_Drone_Slot>();

		Transform bottom = transform.FindChild("Group_Bottom");
		m_label_cell = bottom.FindChild("Group_Cell").FindChild("Label_Value").GetComponent<UILabel>();
		m_panel_list = transform.FindChild("Group_List");
	}

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_Equip_Drone");

		Invalidate();
	}

	protected override void OnClose()
	{
        // Rebinds drones only when a scene player exists.
        if (SCENE.player != null)
		{
			SCENE.player.BindDrones();
		}

		if(UI.GetPanel<UIPanel_Lobby_Main>()!=null)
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

			for (int i = 0; i < TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst.Count; ++i)
			{
				INFO.DroneInfo info = TABLE.ITable<INFO.DRONE, INFO.DroneInfo>.Inst.GetByIndex(i);
				ListItem_Drone item = UI.CreateListItem<ListItem_Drone>(m_panel_list, list_pos);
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
