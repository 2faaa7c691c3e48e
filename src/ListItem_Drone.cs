/*
 * Lists one drone type in the lobby and lets the player buy or upgrade it with cells. Bind
 * combines the drone's static info with its ACCOUNT.drones entry and picks one of three looks:
 * locked when no drone slot is unlocked, grey with a buy button when unowned, or coloured with a
 * level gauge and upgrade button when owned. The buy and upgrade handlers ask for confirmation,
 * then deduct cells, change the drone's level and call Invalidate on UIPanel_Lobby_Drone so the
 * list can be redrawn.
 */
using UnityEngine;

public class ListItem_Drone : MonoBehaviour 
{
	INFO.DroneInfo m_drone_info;
	INST.Drone	   m_drone;

	UISprite 		m_frame;
	UIButton		m_frame_button;
	UISprite		m_sprite_icon;
	UILabel			m_label_name;
	UILabel			m_label_desc;
	UILabel			m_label_value_desc;

	Transform		m_group_grade;
	UILabel			m_label_grade;
	UISlider		m_gauge_upgrade;
	GameObject 		m_group_locked;								// UI: 슬롯 잠김
	UILabel			m_label_upgrade_complete;
	UILabel 		m_label_buy_price;
	UILabel 		m_label_upgrade_price;

	GameObject		m_button_buy;
	GameObject		m_button_upgrade;

	ListItem_Drone_Icon m_icon;
	
	void Awake()
	{
		m_frame			 	= transform.FindChild("Frame") .GetComponent<UISprite>();
		m_frame_button 		= transform.FindChild("Frame") .GetComponent<UIButton>();
		m_label_name		= transform.FindChild("Label_Name").GetComponent<UILabel>();
		m_sprite_icon		= transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
		m_label_desc 		= transform.FindChild("Label_Desc").GetComponent<UILabel>();
		m_label_value_desc	= transform.FindChild("Label_Value_Desc").GetComponent<UILabel>();

		// The icon child gets this drone in Bind so that it can start drags of owned drones.
		m_icon = m_sprite_icon.transform.GetComponent<ListItem_Drone_Icon>();

		m_group_grade 			= transform.FindChild("Group_Grade");
		m_label_grade			= m_group_grade.FindChild("Label_Title") .GetComponent<UILabel>();
		m_gauge_upgrade 		= m_group_grade.FindChild("Gauge") .GetComponent<UISlider>();

		Transform group_button  = transform.FindChild("Group_Button");
		m_label_upgrade_complete = group_button.FindChild("Label_MaxLevel").GetComponent<UILabel>();
		m_button_buy			= group_button.FindChild("Button_Buy").gameObject;
		m_label_buy_price		= m_button_buy.transform.FindChild("Label_Cost") .GetComponent<UILabel>();
		m_button_upgrade		= group_button.FindChild("Button_Upgrade").gameObject;
		m_label_upgrade_price	= m_button_upgrade.transform.FindChild("Label_Cost") .GetComponent<UILabel>();

		m_group_locked			= transform.FindChild("Group_Locked").gameObject;
	}	

	/// UI: 기본정보 설정
	public void Bind(INFO.DroneInfo drone_info)
	{
		m_drone_info = drone_info;
		Bind();
	}

	/// UI: 데이터 설정
	public void Bind()
	{
		if(m_drone_info != null)
		{
			m_label_name.text 		= m_drone_info.caption;
			m_sprite_icon.spriteName = m_drone_info.sprite_icon;		

			// Level stays 1 for unowned drones, so the value text further down shows the
			// first-level value.
			int level = 1;
			m_button_buy.SetActive(false);
			m_button_upgrade.SetActive(false);
			m_label_upgrade_complete.gameObject.SetActive(false);

			// Drones only become available once at least one drone slot is unlocked.
			bool is_unlocked = ACCOUNT.drone_slots.Value > 0;			
			m_group_locked.SetActive(!is_unlocked);

			bool is_active = false;
			
			m_drone = ACCOUNT.drones[m_drone_info.key];
			m_icon.BindDrone(m_drone);
			// A drone entry whose level is 0 counts as not owned.
			if(m_drone != null && m_drone.level > 0)
			{
				is_active = true;
			}

			// 드론 구매 상태
			if(is_unlocked && is_active)
			{		
				level 				= m_drone.level;
				m_frame.color 		= new Color( 0.0f, 192.0f/255.0f, 231.0f/255.0f, 1.0f);
				m_frame_button.defaultColor = m_frame.color;
				m_label_grade.text 	= "Lv" + level;
				
				// 레벨(업그레이드 단계)에 따른 UI 연출				
				m_gauge_upgrade.value = level / 10.0f;
				
				Color grade_color = Color.white;
				
				// Levels 1 to 3 show yellow, 4 to 6 green and 7 to 9 blue; any higher level keeps
				// white.
				if(level <= 3) 
				{
					grade_color	= new Color(1, 0.9f, 0);					
				}
				else if(level <= 6)
				{
					grade_color	= new Color(0, 1, 0.56f);					
				}
				else if(level <= 9)
				{
					grade_color	= new Color(0.3f, 0.65f, 1);
				}					
				
				m_label_grade.color 			= grade_color;
				m_gauge_upgrade.foregroundWidget.color 		= grade_color;
				
				// 최대 레벨이면 더이상 업그레이드는 불가능, 레벨업 비용 표시
				bool is_last_level 	= level == DEF.EQUIP.MaxUpgrade;
				m_label_upgrade_complete.gameObject.SetActive(is_last_level);
				m_button_upgrade.SetActive(!is_last_level);			
				// The next upgrade costs upg_price times the current level; for example, upg_price
				// 50 at level 3 costs 150.
				m_label_upgrade_price.text = STRING.ToNumberString(m_drone_info.upg_price * level);
			}
			// 드론 보유가 안됬을 경우
			else if(is_unlocked)
			{
				m_frame.color 		= new Color( 84.0f/255.0f, 84.0f/255.0f, 84.0f/255.0f, 1.0f);
				m_frame_button.defaultColor = m_frame.color;
				m_label_buy_price.text 		= STRING.ToNumberString(m_drone_info.price);
				m_button_buy.SetActive(true);
			}
			
			m_group_grade.gameObject.SetActive(is_active);			
			m_label_desc.text = m_drone_info.desc;

			// The shown value grows linearly with level: base 10 with step 2 gives 10 + 2 × 2 = 14
			// at level 3.
			float value = m_drone_info.value_base + m_drone_info.value_upgrade_step * (level - 1);
			string desc_str = string.Format(m_drone_info.value_desc_1, value);
	
			// The cooldown line is added only when a second format string is set.
			if(m_drone_info.value_desc_2 != null && m_drone_info.value_desc_2 != string.Empty)
			{
				float cooldown = m_drone_info.cooltime;
				desc_str += string.Format("\n" + m_drone_info.value_desc_2, cooldown);
			}
	
			m_label_value_desc.text	= desc_str;

		}				
	}

	/// 드론 구매
	public void OnButton_Buy()
	{
		// Buying is offered only while the drone is unowned (level 0). Setting the level to 1
		// marks it as owned.
		if(m_drone.level == 0)
		{
			int price = m_drone_info.price;
			if(price <= ACCOUNT.Cell.Value)
			{							
				string message = TEXT.Message["CONFIRM_BUY"];
				string confirm_text = string.Format(message, m_drone_info.caption);

				UI.MessageBox_ConfirmBuy(confirm_text, price, (result)=> {
					if(result == MESSAGEBOX_RESULT.YES)
					{
						// Cells are deducted only inside the YES callback, using the price
						// captured when the button was pressed.
						ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - price;
						m_drone.level = 1;
						
						UI.GetPanel<UIPanel_Lobby_Drone>().Invalidate();
						PLAYER.OnUpgrade();

						MANAGER.Analytics_Event("Lobby", "Drone_Buy", m_drone_info.key);
					}
				});
			}
			else
			{
				UI.MessageBox("ERROR_NOT_ENOUGHCELL", null);
			}
		}				
	}

	// 드론 업그레이드
	public void OnButton_Upgrade()
	{
		if(m_drone.level < DEF.EQUIP.MaxUpgrade)
		{			
			int cost 	= m_drone_info.upg_price * m_drone.level;
			if(cost > ACCOUNT.Cell.Value)
			{
				UI.MessageBox("ERROR_NOT_ENOUGHCELL", null);
			}
			else
			{
				// 현재 적용중인 값
				float cur_value = m_drone.GetValue();
				// 업그레이드 시 적용될 값
				float next_value = m_drone_info.value_base + m_drone_info.value_upgrade_step * m_drone.level;

				string message 	= TEXT.Message["CONFIRM_UPGRADEDRONE"];											
				string confirm_text 	= string.Format(message, m_drone_info.upgrade_desc, cur_value, next_value);

				UI.MessageBox_ConfirmBuy(confirm_text, cost, (result)=> {
					if(result == MESSAGEBOX_RESULT.YES)
					{
						ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - cost;
						m_drone.level++;
						UI.GetPanel<UIPanel_Lobby_Drone>().Invalidate();
						PLAYER.OnUpgrade();

						// This runs after the increment, so the event reports the new level.
						MANAGER.Analytics_Event("Lobby", "Drone_Upgrade", m_drone_info.key + m_drone.level);
					}
				});
			}
		}
	}
}
