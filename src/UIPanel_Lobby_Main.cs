/*
 * Main lobby screen showing records, score, cells, equipped weapons and boosters, and the
 * overpower and critical levels. It flips between five pages with the prev and next buttons. A
 * button sets m_mode, parks the incoming page off screen and sets target x values; OnUpdate slides
 * every page toward its target, and when the slide ends BindVisibleGroups leaves only the current
 * page active. OnUpdate also scrolls two background frames endlessly and refreshes the service
 * group once Google Play player info is ready. The two upgrade buttons price the next level and
 * charge cells after confirmation.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPanel_Lobby_Main : IPanel
{
	UILabel m_label_level;
	UILabel m_label_stage;
	UILabel m_label_breaks;
	UILabel m_label_score;
	UILabel m_label_cell;
    
    Transform m_group_overpower;
    UILabel m_label_overpower_damagescale;

    Transform m_group_critical;
    UILabel m_label_critical_damagescale;


    /// <summary>
    /// Two background frames that ProcessScroll moves left in an endless loop.
    /// </summary>
    Transform[] m_scroll_frames = new Transform[2];


    Transform m_group_mission;
	Lobby_Group_Mission m_mission;
	Lobby_Group_Service m_service;

	Transform m_group_equip_body;
	Transform m_group_equip_weapon;
	Transform m_group_equip_drone;
	Transform m_group_equip_booster;
    Lobby_Equip_Body m_equip_body;
	Lobby_Equip_Weapon m_equip_weapon;
	Lobby_Equip_Drone m_equip_drone;
	Lobby_Equip_Booster m_equip_booster;

	Transform m_menu_pointer;
	/// <summary>
	/// Menu positions in child order, indexed 0 to 4 by CheckMenuPointer.
	/// </summary>
	List<Transform> m_menu_points = new List<Transform>();

	/// <summary>
	/// BindUI fills indexes 0 to 2 and OnInvalidate calls Bind on every entry, so this length must
	/// not exceed three.
	/// </summary>
	UI_LobbyMain_Equip_Weapon[] m_equip_weapons = new UI_LobbyMain_Equip_Weapon[DEF.EQUIP.MaxSlot_Weapon];

	UILabel m_label_boosters;
    /// <summary>
    /// BindUI fills the left and right slots at indexes 0 and 1.
    /// </summary>
    UI_LobbyMain_Equip_Booster[] m_equip_boosters = new UI_LobbyMain_Equip_Booster[DEF.EQUIP.MaxSlot_Booster];

	enum MODE
	{
		MISSION,
		EQUIP_BODY,
		EQUIP_WEAPON,
        EQUIP_DRONE,
        EQUIP_BOOSTER,
	}
    /// <summary>
    /// Local y of the mission page at bind time; OnUpdate keeps every page at this y while it
    /// slides.
    /// </summary>
    float m_group_offset_y;

	MODE m_mode = MODE.MISSION;
	/// <summary>
	/// A value of 1 means no slide is running. A page button resets it to 0, and OnUpdate raises it
	/// by 2 per second, so a slide lasts about half a second.
	/// </summary>
	float m_mode_change_ratio = 1.0f;
    bool m_is_setted_playerinfo = false;
    /// <summary>
    /// Target x of each page for the current slide: 0 for the incoming page and 1000 or -1000 for
    /// the others.
    /// </summary>
    float dest_mission_x;
    float dest_equip_body_x;
    float dest_equip_weapon_x;
    float dest_equip_drone_x;
    float dest_equip_booster_x;
	
	protected override void OnStart()
	{
		UI.AddPanel(this);
		EnableFade(1f, 0.1f);

		BindUI();

		SetVisible(true, false);

		Invalidate();
	}

	void BindUI()
	{
        Transform group = this.transform.FindChild("Group");
        
        m_group_mission = this.transform.FindChild("Group_Mission");
        
        m_group_equip_body = this.transform.FindChild("Equip_Body");
        m_group_equip_weapon = this.transform.FindChild("Equip_Weapon");
        m_group_equip_drone = this.transform.FindChild("Equip_Drone");
        m_group_equip_booster = this.transform.FindChild("Equip_Booster");
        
        m_scroll_frames[0] = this.transform.FindChild("ScrollFrame_1");
        m_scroll_frames[1] = this.transform.FindChild("ScrollFrame_2");

        m_group_offset_y = m_group_mission.localPosition.y;

		m_mission = m_group_mission.GetComponent<Lobby_Group_Mission>();
		m_service = group.FindChild("Group_Service").GetComponent<Lobby_Group_Service>();

        m_equip_body = m_group_equip_body.GetComponent<Lobby_Equip_Body>();
        m_equip_weapon = m_group_equip_weapon.GetComponent<Lobby_Equip_Weapon>();
        m_equip_drone = m_group_equip_drone.GetComponent<Lobby_Equip_Drone>();
		m_equip_booster = m_group_equip_booster.GetComponent<Lobby_Equip_Booster>();

		m_label_score = group.FindChild("Group_Score").FindChild("Label_Value").GetComponent<UILabel>();

		m_label_cell = group.FindChild("Group_Cell").FindChild("Label_Value").GetComponent<UILabel>();
		
		Transform group_record = this.transform.FindChild("Group_Record");
		m_label_level = group_record.FindChild("Label_Level_Value").GetComponent<UILabel>();
		m_label_stage = group_record.FindChild("Label_Stage_Value").GetComponent<UILabel>();
		m_label_breaks = group_record.FindChild("Label_Break_Value").GetComponent<UILabel>();

		Transform group_weapon = this.transform.FindChild("Group_Weapon");
		m_equip_weapons[0] = group_weapon.FindChild("Slot_1").GetComponent<UI_LobbyMain_Equip_Weapon>();
		m_equip_weapons[1] = group_weapon.FindChild("Slot_2").GetComponent<UI_LobbyMain_Equip_Weapon>();
		m_equip_weapons[2] = group_weapon.FindChild("Slot_3").GetComponent<UI_LobbyMain_Equip_Weapon>();

		Transform group_booster = this.transform.FindChild("Group_Booster");
		m_label_boosters = group_booster.FindChild("Label_Title").GetComponent<UILabel>();
        m_equip_boosters[0] = group_booster.FindChild("Slot_Left").GetComponent<UI_LobbyMain_Equip_Booster>();
        m_equip_boosters[1] = group_booster.FindChild("Slot_Right").GetComponent<UI_LobbyMain_Equip_Booster>();

        m_group_overpower = this.transform.FindChild("Group_OverPower");
        m_label_overpower_damagescale = m_group_overpower.FindChild("Label_Value").GetComponent<UILabel>();
        m_group_overpower.gameObject.SetActive(false);
        m_group_critical = this.transform.FindChild("Group_Critical");
        m_label_critical_damagescale = m_group_critical.FindChild("Label_Value").GetComponent<UILabel>();
        m_group_critical.gameObject.SetActive(false);

		// Among the children of Group_Menu_Points, the one named Menu_Point becomes the pointer
		// and the rest, in child order, become the menu positions.
		Transform group_menu_points = group.FindChild("Group_Menu_Points");
		m_menu_points.Clear();
		for (int i = 0; i < group_menu_points.childCount; i++)
		{
			Transform point = group_menu_points.GetChild(i);
			if (point.gameObject.name == "Menu_Point")
			{
				m_menu_pointer = point;
			}
			else
			{
				m_menu_points.Add(point);
			}
		}

		// m_mode is still MISSION at start, so this leaves only the mission page active.
		BindVisibleGroups();
	}

	/// <summary>
	/// Redraws every label from ACCOUNT and PLAYER and moves the menu pointer to the current mode.
	/// </summary>
	protected override void OnInvalidate()
	{
		CheckMenuPointer();
		m_label_level.text = ACCOUNT.GetRecordStringLevel();
		m_label_stage.text = ACCOUNT.GetRecordStringStage();
		m_label_breaks.text = ACCOUNT.GetRecordStringBreaks();
        m_label_score.text = STRING.ToNumberString(ACCOUNT.Score.Value);
		m_label_cell.text = STRING.ToNumberString(ACCOUNT.Cell.Value);

		for (int i = 0; i < m_equip_weapons.Length; i++)
		{
			m_equip_weapons[i].Bind();
		}

        // The boosters title shows only when at least one of the first two booster slots is
        // filled.
        m_label_boosters.gameObject.SetActive(PLAYER.boosters[0] != null || PLAYER.boosters[1] != null);
        for (int i = 0; i < m_equip_boosters.Length; i++)
        {
            m_equip_boosters[i].Bind();
        }

        // A level of 0 or more shows the group. The label truncates the scale to a whole percent,
        // so 1.257 shows as 125%.
        m_group_overpower.gameObject.SetActive(ACCOUNT.overpower_level.Value >= 0);
        if (m_group_overpower.gameObject.activeSelf)
        {
            int damage_scale = (int)(ACCOUNT.GetOverpowerDamageScale() * 100);
            m_label_overpower_damagescale.text = (string.Empty + damage_scale) + "%";
        }

        m_group_critical.gameObject.SetActive(ACCOUNT.critical_level.Value >= 0);
        if (m_group_critical.gameObject.activeSelf)
        {
            int damage_scale = (int)(ACCOUNT.GetCriticalDamageScale() * 100);
            m_label_critical_damagescale.text = (string.Empty + damage_scale) + "%";
        }

        // Every page and the service group refresh as well, including inactive ones, so each is
        // current when a slide brings it into view.
        m_mission.OnInvalidate();
        m_service.OnInvalidate();
        m_equip_body.OnInvalidate();
        m_equip_weapon.OnInvalidate();
        m_equip_drone.OnInvalidate();
        m_equip_booster.OnInvalidate();
	}

    protected override void OnUpdate()
    {
        // Polls each frame until the player info is settled. A player without an icon image ends
        // the wait at once; one with an icon waits until the icon has loaded, then refreshes the
        // service group a single time.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            if (m_is_setted_playerinfo == false)
            {
                if (SA_Singleton<GooglePlayManager>.instance.player != null)
                {
                    if (SA_Singleton<GooglePlayManager>.instance.player.hasIconImage == false)
                    {
                        m_is_setted_playerinfo = true;
                    }
                    else
                    {
                        m_is_setted_playerinfo = SA_Singleton<GooglePlayManager>.instance.player.icon != null;
                        if (m_is_setted_playerinfo == true)
                        {
                            m_service.OnInvalidate();
                        }
                    }
                }
            }
        }

        // Transition
        if(m_mode_change_ratio < 1.0f)
        {
            // Each frame lerps from the page's current x toward its target by the growing ratio,
            // which eases out and lands exactly on the target at ratio 1. For example, if a frame
            // brings the ratio to 0.5 while a page sits at -400, the page moves to -200.
            m_mode_change_ratio = Mathf.Clamp01(m_mode_change_ratio + 2f * Time.deltaTime);

            float mission_dest_x = m_group_mission.localPosition.x;
            mission_dest_x = Mathf.Lerp(mission_dest_x, dest_mission_x, m_mode_change_ratio);
            m_group_mission.localPosition = new Vector3(mission_dest_x, m_group_offset_y, 0);

            float equip_body_dest_x = m_group_equip_body.localPosition.x;
            float equip_weapon_dest_x = m_group_equip_weapon.localPosition.x;
            float equip_drone_dest_x = m_group_equip_drone.localPosition.x;
            float equip_booster_dest_x = m_group_equip_booster.localPosition.x;
            equip_body_dest_x = Mathf.Lerp(equip_body_dest_x, dest_equip_body_x, m_mode_change_ratio);
            equip_weapon_dest_x = Mathf.Lerp(equip_weapon_dest_x, dest_equip_weapon_x, m_mode_change_ratio);
            equip_drone_dest_x = Mathf.Lerp(equip_drone_dest_x, dest_equip_drone_x, m_mode_change_ratio);
            equip_booster_dest_x = Mathf.Lerp(equip_booster_dest_x, dest_equip_booster_x, m_mode_change_ratio);
            m_group_equip_body.localPosition = new Vector3(equip_body_dest_x, m_group_offset_y, 0);
            m_group_equip_weapon.localPosition = new Vector3(equip_weapon_dest_x, m_group_offset_y, 0);
            m_group_equip_drone.localPosition = new Vector3(equip_drone_dest_x, m_group_offset_y, 0);
            m_group_equip_booster.localPosition = new Vector3(equip_booster_dest_x, m_group_offset_y, 0);

            // Pages other than the current one are deactivated only after the slide has finished.
            if(m_mode_change_ratio >= 1.0f)
            {
                BindVisibleGroups();
            }
        }

        ProcessScroll();
    }

    private void BindVisibleGroups()
    {
        m_group_mission.gameObject.SetActive(m_mode == MODE.MISSION);
        m_group_equip_body.gameObject.SetActive(m_mode == MODE.EQUIP_BODY);
        m_group_equip_weapon.gameObject.SetActive(m_mode == MODE.EQUIP_WEAPON);
        m_group_equip_drone.gameObject.SetActive(m_mode == MODE.EQUIP_DRONE);
        m_group_equip_booster.gameObject.SetActive(m_mode == MODE.EQUIP_BOOSTER);
    }

    void ProcessScroll()
    {
        // Frames move left at 60 units per second. A frame that passes -2200 is placed 2200 to the
        // right of the frame before it in the array, wrapping from index 0 to the last.
        float right_x = 2200.0f;
        float move_distance = 60.0f * Time.deltaTime;

        for (int i = 0; i < m_scroll_frames.Length; i++)
        {
            Vector3 pos = m_scroll_frames[i].localPosition;
            if (pos.x < (-right_x))
            {
                float add_move_distance = 0.0f;
                int prev_index = i - 1;
                if (prev_index < 0)
                {
                    prev_index = m_scroll_frames.Length - 1;

                    // 가장 왼쪽의 SCROLL FRAME이 중앙으로 정확하게 이동할 수 있도록 거리보상을 해줌
                    add_move_distance = -move_distance;
                }
                // Frame 0's neighbour moves later in this same loop, so subtracting one step keeps
                // the 2200 gap. With the neighbour at 0 and a step of 1, frame 0 lands at 2199,
                // then the neighbour moves to -1.
                pos.x = m_scroll_frames[prev_index].localPosition.x + right_x + add_move_distance;
            }
            else
            {
                pos.x -= move_distance;
            }
            m_scroll_frames[i].localPosition = pos;
        }
    }

	void CheckMenuPointer()
	{
		// Maps each mode to its menu position, in the same order the next button cycles through.
		// The pointer then copies that position's local position.
		int current_group_index = 0;
		if(m_mode == MODE.MISSION)
        {
			current_group_index = 0;
		}
		else if(m_mode == MODE.EQUIP_BODY)
        {
			current_group_index = 1;
		}
		else if(m_mode == MODE.EQUIP_WEAPON)
        {
			current_group_index = 2;
		}
        else if (m_mode == MODE.EQUIP_DRONE)
        {
            current_group_index = 3;
        }
        else if (m_mode == MODE.EQUIP_BOOSTER)
        {
			current_group_index = 4;
		}

		m_menu_pointer.localPosition = m_menu_points[current_group_index].localPosition;
	}
    
    public void OnButton_Move_Prev()
    {
        SOUND.PlaySound("Sound/Effect/UI/chirp_1",0.75f);

        // Prev cycles MISSION, BOOSTER, DRONE, WEAPON, BODY and back to MISSION.
        if (m_mode == MODE.MISSION)
            m_mode = MODE.EQUIP_BOOSTER;
        else if(m_mode == MODE.EQUIP_BOOSTER)
            m_mode = MODE.EQUIP_DRONE;
        else if(m_mode == MODE.EQUIP_DRONE)
            m_mode = MODE.EQUIP_WEAPON;
        else if(m_mode == MODE.EQUIP_WEAPON)
            m_mode = MODE.EQUIP_BODY;
        else if(m_mode == MODE.EQUIP_BODY)
            m_mode = MODE.MISSION;

        CheckMenuPointer();
        // The incoming page is activated and parked at -1000 so it enters from the left, while
        // every other page targets +1000. The page just left is also activated so it stays visible
        // as it slides out to the right.
        if(m_mode == MODE.MISSION)
        {
            m_group_mission.gameObject.SetActive(true);
            m_group_mission.localPosition = new Vector3(-1000f, m_group_offset_y, 0);
            dest_mission_x = 0;
            m_group_equip_body.gameObject.SetActive(true);
            dest_equip_body_x = 1000f;
            dest_equip_weapon_x = 1000f;
            dest_equip_drone_x = 1000f;
            dest_equip_booster_x = 1000f;
        }
        else if(m_mode == MODE.EQUIP_BOOSTER)
        {
            m_group_equip_booster.gameObject.SetActive(true);
            m_group_equip_booster.localPosition = new Vector3(-1000f, m_group_offset_y, 0);
            dest_equip_booster_x = 0;
            m_group_mission.gameObject.SetActive(true);
            dest_mission_x = 1000f;
            dest_equip_drone_x = 1000f;
            dest_equip_body_x = 1000f;
            dest_equip_weapon_x = 1000f;
        }
        else if(m_mode == MODE.EQUIP_DRONE)
        {
            m_group_equip_drone.gameObject.SetActive(true);
            m_group_equip_drone.localPosition = new Vector3(-1000f, m_group_offset_y, 0);
            dest_equip_drone_x = 0;
            m_group_equip_booster.gameObject.SetActive(true);
            dest_equip_weapon_x = 1000f;
            dest_equip_booster_x = 1000f;
            dest_mission_x = 1000f;
            dest_equip_body_x = 1000f;
        }
        else if(m_mode == MODE.EQUIP_WEAPON)
        {
            m_group_equip_weapon.gameObject.SetActive(true);
            m_group_equip_weapon.localPosition = new Vector3(-1000f, m_group_offset_y, 0);
            dest_equip_weapon_x = 0;
            m_group_equip_drone.gameObject.SetActive(true);
            dest_equip_body_x = 1000f;
            dest_equip_drone_x = 1000f;
            dest_equip_booster_x = 1000f;
            dest_mission_x = 1000f;
        }
        else if(m_mode == MODE.EQUIP_BODY)
        {
            m_group_equip_body.gameObject.SetActive(true);
            m_group_equip_body.localPosition = new Vector3(-1000f, m_group_offset_y, 0);
            dest_equip_body_x = 0;
            m_group_equip_weapon.gameObject.SetActive(true);
            dest_equip_weapon_x = 1000f;
            dest_mission_x = 1000f;
            dest_equip_booster_x = 1000f;
            dest_equip_drone_x = 1000f;
        }
        // Starts the slide. Pressing again mid-slide retargets from wherever the pages currently
        // are.
        m_mode_change_ratio = 0;
    }
    public void OnButton_Move_Next()
    {
        SOUND.PlaySound("Sound/Effect/UI/chirp_1", 0.75f);

        // Next cycles the other way: MISSION, BODY, WEAPON, DRONE, BOOSTER and back to MISSION.
        if(m_mode == MODE.MISSION)
            m_mode = MODE.EQUIP_BODY;
        else if(m_mode == MODE.EQUIP_BODY)
            m_mode = MODE.EQUIP_WEAPON;
        else if(m_mode == MODE.EQUIP_WEAPON)
            m_mode = MODE.EQUIP_DRONE;
        else if(m_mode == MODE.EQUIP_DRONE)
            m_mode = MODE.EQUIP_BOOSTER;
        else if(m_mode == MODE.EQUIP_BOOSTER)
            m_mode = MODE.MISSION;

        CheckMenuPointer();
        // Here the incoming page starts at +1000 and the others head to -1000. Its y of 0 is
        // replaced by m_group_offset_y on the next OnUpdate.
        if (m_mode == MODE.MISSION)
        {
            m_group_mission.gameObject.SetActive(true);
            m_group_mission.localPosition = new Vector3(1000f, 0f, 0);
            dest_mission_x = 0;
            dest_equip_body_x = -1000f;
            dest_equip_weapon_x = -1000f;
            dest_equip_drone_x = -1000f;
            dest_equip_booster_x = -1000f;
        }
        else if (m_mode == MODE.EQUIP_BODY)
        {
            m_group_equip_body.gameObject.SetActive(true);
            m_group_equip_body.localPosition = new Vector3(1000f, 0f, 0);
            dest_equip_body_x = 0;
            dest_equip_weapon_x = -1000f;
            dest_mission_x = -1000f;
            dest_equip_drone_x = -1000f;
            dest_equip_booster_x = -1000f;
        }
        else if (m_mode == MODE.EQUIP_WEAPON)
        {
            m_group_equip_weapon.gameObject.SetActive(true);
            m_group_equip_weapon.localPosition = new Vector3(1000f, 0f, 0);
            dest_equip_weapon_x = 0;
            dest_equip_drone_x = -1000f;
            dest_equip_body_x = -1000f;
            dest_mission_x = -1000f;
            dest_equip_booster_x = -1000f;
        }
        else if (m_mode == MODE.EQUIP_DRONE)
        {
            m_group_equip_drone.gameObject.SetActive(true);
            m_group_equip_drone.localPosition = new Vector3(1000f, 0f, 0);
            dest_equip_drone_x = 0;
            dest_equip_booster_x = -1000f;
            dest_equip_weapon_x = -1000f;
            dest_equip_body_x = -1000f;
            dest_mission_x = -1000f;
        }
        else if (m_mode == MODE.EQUIP_BOOSTER)
        {
            m_group_equip_booster.gameObject.SetActive(true);
            m_group_equip_booster.localPosition = new Vector3(1000f, 0f, 0);
            dest_equip_booster_x = 0;
            dest_mission_x = -1000f;
            dest_equip_drone_x = -1000f;
            dest_equip_weapon_x = -1000f;
            dest_equip_body_x = -1000f;
        }
        m_mode_change_ratio = 0;
    }

	public void OnButton_Play()
	{
		UI.SetVisiblePanel<UIPanel_Lobby_SelectStage>(true);
	}

	public void OnButton_Shop()
	{
		SOUND.PlaySound("Sound/Effect/UI/window_open", 0.75f);
		UI.SetVisiblePanel<UIPanel_Lobby_Shop>(true);
	}

	public void OnButton_Option()
	{
		SOUND.PlaySound("Sound/Effect/UI/window_open", 0.75f);
		UI.SetVisiblePanel<UIPanel_Lobby_Option>(true);
	}

	public void OnButton_Quit()
	{
		MANAGER.Terminate();
	}	

    public void OnButton_OverPower()
    {
        // At or above the maximum level, only a completion message is shown and no purchase is
        // offered.
        if (ACCOUNT.overpower_level.Value >= DEF.BALANCE.overpower_max_level)
        {
            UI.MessageBox("UpgradeCompleted", null);
            return;
        }

        // Cost grows linearly with level. With a base price of 100, a per-level price of 50 and
        // level 2, the cost is 200.
        int cost = DEF.BALANCE.overpower_base_price + ACCOUNT.overpower_level.Value * DEF.BALANCE.overpower_price_level;
        float current_scale = ACCOUNT.GetOverpowerDamageScale();
        float next_scale = current_scale + DEF.BALANCE.overpower_damagescale_level;
        // Both scales are shown as percentages rounded up, so a scale of 1.25 shows as 125 and
        // 1.251 as 126.
        int current_scale_int = Mathf.CeilToInt(current_scale * 100.0f);
        int next_scale_int = Mathf.CeilToInt(next_scale * 100.0f);
        string total_message = string.Format(TEXT.Message["CONFIRM_OVERPOWER"], current_scale_int, next_scale_int);
        UI.MessageBox_ConfirmBuy(total_message, cost, (result) =>
        {
            if (result == MESSAGEBOX_RESULT.YES)
            {
                // The balance is checked only after the player confirms, against the cost computed
                // before the dialog opened.
                if (ACCOUNT.Cell.Value < cost)
                {
                    UI.MessageBox("ERROR_NOT_ENOUGHCELL", null);
                }
                else
                {
                    ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - cost;
                    // The level rises by one, and the refresh below redraws the new percentage and
                    // the reduced cell total.
                    ACCOUNT.overpower_level.Base = ACCOUNT.overpower_level.Base + 1;
                    UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
                    PLAYER.OnUpgrade();

                    MANAGER.Analytics_Event("Lobby", "Overpower_Upgrade", string.Empty + ACCOUNT.overpower_level.Value);
                }
            }
        });
    }

    public void OnButton_Critical()
    {
        // Same flow as OnButton_OverPower, but with the critical level and its own DEF.BALANCE
        // constants.
        if (ACCOUNT.critical_level.Value >= DEF.BALANCE.critical_max_level)
        {
            UI.MessageBox("UpgradeCompleted", null);
            return;
        }

        int cost = DEF.BALANCE.critical_base_price + ACCOUNT.critical_level.Value * DEF.BALANCE.critical_price_level;
        float current_scale = ACCOUNT.GetCriticalDamageScale();
        float next_scale = current_scale + DEF.BALANCE.critical_damagescale_level;
        int current_scale_int = Mathf.CeilToInt(current_scale * 100.0f);
        int next_scale_int = Mathf.CeilToInt(next_scale * 100.0f);
        string total_message = string.Format(TEXT.Message["CONFIRM_CRITICAL"], current_scale_int, next_scale_int);
        UI.MessageBox_ConfirmBuy(total_message, cost, (result) =>
        {
            if (result == MESSAGEBOX_RESULT.YES)
            {
                // As with overpower, the cell check happens only on Yes, using the cost fixed
                // before the dialog.
                if (ACCOUNT.Cell.Value < cost)
                {
                    UI.MessageBox("ERROR_NOT_ENOUGHCELL", null);
                }
                else
                {
                    ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - cost;
                    ACCOUNT.critical_level.Base = ACCOUNT.critical_level.Base + 1;
                    UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
                    PLAYER.OnUpgrade();

                    MANAGER.Analytics_Event("Lobby", "Critical_Upgrade", string.Empty + ACCOUNT.critical_level.Value);
                }
            }
        });
    }
}
