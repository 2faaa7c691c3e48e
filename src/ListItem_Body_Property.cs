/*
 * Row for one upgradeable body stat, chosen by the inspector string property_name: power, armor,
 * battery or energy. Bind reads the stat's level from ACCOUNT and its current and next values from
 * PLAYER and DEF.EQUIP, then fills the label, gauge and upgrade button. OnButton_Upgrade checks
 * cells and asks for confirmation. After that it spends the cells, raises the matching ACCOUNT
 * level and has PLAYER and the body panel refresh.
 */
using UnityEngine;

public class ListItem_Body_Property : MonoBehaviour {

	
	public string property_name;

	UILabel m_label_value;
	UISlider m_gauge_upgrade;
	UILabel m_label_max_level;


	UILabel m_label_delta_value;
	GameObject m_button_upgrade;

	int m_level;

	string m_upgrade_desc;
	string m_current_value;
	string m_next_value;
	
	// Use this for initialization
	void Awake () {
		m_label_value = transform.FindChild("Label_Value").GetComponent<UILabel>();
		m_gauge_upgrade = transform.FindChild("Gauge").GetComponent<UISlider>();
		m_label_max_level = transform.FindChild("Label_Max_Level").GetComponent<UILabel>();
		m_button_upgrade = transform.FindChild("Button_Upgrade").gameObject;
		m_label_delta_value = m_button_upgrade.transform.FindChild("Label_Level").GetComponent<UILabel>();
	}
	
	public void Bind()
	{
		// Lowercased so the comparisons match any inspector casing. Any other name leaves level 0
		// and delta "+0", and the value strings keep what they held before.
		property_name = property_name.ToLower();

		m_level = 0;
		string delta_value = "+0";

		if(property_name == "power")
		{
			m_level = ACCOUNT.power_level.Value;
			
			m_current_value = string.Empty + (PLAYER.power_value) + "%";
			m_next_value = string.Empty + (PLAYER.power_value + DEF.EQUIP.Body_Power_Step) + "%";
			delta_value = "+" + DEF.EQUIP.Body_Power_Step + "%";
			m_upgrade_desc = TEXT.Word["UPGRADE_DAMAGE"];
		}

		if(property_name == "armor")
		{
			m_level = ACCOUNT.armor_level.Value;

			m_current_value = string.Empty + (PLAYER.armor_value);
			m_next_value = string.Empty + (PLAYER.armor_value + DEF.EQUIP.Body_Armor_Step);
			delta_value = "+" + DEF.EQUIP.Body_Armor_Step;
			m_upgrade_desc = TEXT.Word["UPGRADE_ARMOR"];
		}


		if(property_name == "battery")
		{
			m_level = ACCOUNT.battery_level.Value;

			m_current_value = string.Empty + (PLAYER.battery_value);
			m_next_value = string.Empty + (PLAYER.battery_value + DEF.EQUIP.Body_Battery_Step);
			delta_value = "+" + DEF.EQUIP.Body_Battery_Step;
			m_upgrade_desc = TEXT.Word["UPGRADE_BATTERY"];
		}

		if(property_name == "energy")
		{
			m_level = ACCOUNT.energy_level.Value;

			m_current_value = string.Empty + (PLAYER.energy_value);
			m_next_value = string.Empty + (PLAYER.energy_value + DEF.EQUIP.Body_Energy_Step);
			delta_value = "+" + DEF.EQUIP.Body_Energy_Step;
			m_upgrade_desc = TEXT.Word["UPGRADE_ENERGY"];
		}


		bool is_max = m_level == DEF.EQUIP.Body_MaxLevel;
		// The gauge fills 0.1 per level, so level 4 shows 0.4 and only level 10 fills it.
		float value_in_ratio = m_level * 0.1f;

		m_label_value.text = m_current_value;
		m_gauge_upgrade.value = value_in_ratio;

		m_label_delta_value.text = delta_value;

		m_label_max_level.gameObject.SetActive(is_max);
		m_button_upgrade.SetActive(!is_max);
	}

	public void OnButton_Upgrade()
	{
		// Nothing happens at or above Body_MaxLevel. Cells are checked here to show the error
		// before the dialog opens, and checked again when the player confirms.
		if(m_level < DEF.EQUIP.Body_MaxLevel)
		{
			int price = ACCOUNT.body_upgrade_cost;

			if(ACCOUNT.Cell.Value < price)
			{
				UI.MessageBox("ERROR_NOT_ENOUGHCELL");
			}
			else
			{
				var message_str = TEXT.Message["CONFIRM_UPGRADEBODY"];
				var message = string.Format(message_str, m_upgrade_desc, m_current_value, m_next_value);

				UI.MessageBox_ConfirmBuy(message, price, delegate(MESSAGEBOX_RESULT result)
				{
					if(result == MESSAGEBOX_RESULT.YES)
					{
						if(ACCOUNT.Cell.Value >= price)
						{
							int remain_cells = ACCOUNT.Cell.Value - price;
							ACCOUNT.Cell.Base = remain_cells;
							
							// m_level is the value cached by Bind. After the increment it is
							// written to the ACCOUNT level that matches property_name.
							m_level++;

							if(property_name == "power")
							{	
								ACCOUNT.power_level.Base = m_level;
							}

							if(property_name == "armor")
							{	
								ACCOUNT.armor_level.Base = m_level;
							}

							if(property_name == "battery")
							{
								ACCOUNT.battery_level.Base = m_level;
							}

							if(property_name == "energy")
							{
								ACCOUNT.energy_level.Base = m_level;
							}

							// The result of CheckBodyInfo decides whether the beam-in sound plays.
							// The body panel is invalidated so that it runs OnInvalidate on its
							// next Update.
							var is_body_changed = PLAYER.CheckBodyInfo();
							PLAYER.CheckUnlocks();

							PLAYER.OnUpgrade();

							var panel = UI.GetPanel<UIPanel_Lobby_Body>();
							panel.Invalidate();

							if(is_body_changed)
							{
								SOUND.PlaySound("Sound/Effect/UI/space-beam-in", 0.75f, false);
							}
							// The analytics label joins the stat name and the new level, for
							// example "armor3".
							MANAGER.Analytics_Event("Lobby", "Body_Upgrade", property_name + m_level);
						}
					}
				});
			}
		}
	}
}
