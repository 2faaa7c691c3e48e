/*
 * Lobby panel that shows the player's body class, stats, specials, upgrade progress and cell
 * count. OnStart binds the widgets and hides the panel; each OnOpen logs a view and calls
 * Invalidate, which refreshes the text and rebinds the four property rows. Closing asks the lobby
 * main panel to refresh when it exists.
 */
using UnityEngine;

public class UIPanel_Lobby_Body : IPanel
{
    UISprite m_sprite_model;

    UILabel m_label_body_class;
    UILabel m_label_body_stat;
    UILabel m_label_body_special;
    
    UILabel m_label_upgrade_cost;
    UISlider m_gauge_upgrade;

    UILabel m_label_cell;

	ListItem_Body_Property m_power;
	ListItem_Body_Property m_armor;
	ListItem_Body_Property m_battery;
	ListItem_Body_Property m_energy;

	protected override void OnStart()
	{
		UI.AddPanel(this);

        BindUI();

		SetVisible(false, true);
	}

	void BindUI()
	{
		// Group_Model
		Transform model = transform.FindChild("Group_Model");
		m_label_body_class = model.FindChild("Label_Class").GetComponent<UILabel>();
		m_label_body_stat = model.FindChild("Label_Stat").GetComponent<UILabel>();
		m_label_body_special = model.FindChild("Label_Special").GetComponent<UILabel>();

		m_sprite_model = model.FindChild("Sprite_Model").GetComponent<UISprite>();
		m_gauge_upgrade = model.FindChild("Gauge").GetComponent<UISlider>();


		// Group_Progress
		Transform progress = transform.FindChild("Group_Progress");
		m_label_upgrade_cost = progress.FindChild("Label_Price").GetComponent<UILabel>();


		// Group_Bottom
		Transform bottom = transform.FindChild("Group_Bottom");
		m_label_cell = bottom.FindChild("Group_Cell").FindChild("Label_Value").GetComponent<UILabel>();


		// Group_List
		Transform list = transform.FindChild("Group_List");
		m_power  = list.FindChild("Power").GetComponent<ListItem_Body_Property>();
		m_armor  = list.FindChild("Armor").GetComponent<ListItem_Body_Property>();
		m_battery  = list.FindChild("Battery").GetComponent<ListItem_Body_Property>();
        m_energy = list.FindChild("Energy").GetComponent<ListItem_Body_Property>();
	}

	protected override void OnOpen()
	{
		MANAGER.Analytics_View("Lobby_Equip_Body");

		Invalidate();
	}

	protected override void OnClose()
	{
		if (UI.GetPanel<UIPanel_Lobby_Main>() != null)
		{
			UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
		}
	}

	protected override void OnUpdate()
	{

	}
	
	protected override void OnInvalidate()
	{
		BindInfo();

		m_power.Bind();
		m_armor.Bind();
		m_battery.Bind();
		m_energy.Bind();

	}
	
	/// <summary>
	/// Builds a four-line stat block, where only damage carries a "%" sign.
	/// </summary>
	void BindInfo()
	{
		m_label_body_class.text = PLAYER.body_info.caption;
		m_sprite_model.spriteName = PLAYER.body_info.sprite_name;
        string strStat = TEXT.Word["Damage_"]
            + PLAYER.power_value + "%"
            + "\n" + TEXT.Word["Armor_"]
            + PLAYER.armor_value
            + "\n" + TEXT.Word["Battery_"]
            + PLAYER.battery_value
            + "\n" + TEXT.Word["Energy_"]
            + PLAYER.energy_value;

        m_label_body_stat.text = strStat;


        string strSpecial = string.Empty;
        // Walks the body table in order and wraps each body's specials in a color tag, gold when
        // its id is at or below the current body's id and grey otherwise; "[-]" closes each tag.
        for (int i = 0; i < TABLE.ITable<INFO.BODY, INFO.BodyInfo>.Inst.Count; ++i)
        {
            INFO.BodyInfo info = TABLE.ITable<INFO.BODY, INFO.BodyInfo>.Inst.GetByIndex(i);

            if (info.id <= PLAYER.body_info.id)
            {
                strSpecial += "[ffba00]";
            }
            else
            {
                strSpecial += "[505050]";
            }

			// Special keys equal to string.Empty add no line.
			if (info.special_key_1 != string.Empty)
			{
				string special = TEXT.Word[info.special_key_1];
				strSpecial += special + "\n";
			}
			if (info.special_key_2 != string.Empty)
			{
				string special = TEXT.Word[info.special_key_2];
				strSpecial += special + "\n";
			}

			strSpecial += "[-]";
        }
        m_label_body_special.text = strSpecial;

		// The gauge shows progress within each block of 10 levels and hides at level 40, e.g.
		// Total_Level 23 gives 3, then (3+1)/10 = 0.4.
		int max_level = 40;
		if (ACCOUNT.Total_Level == max_level)
		{
			m_gauge_upgrade.gameObject.SetActive(false);
		}
		else
		{
			int remain_level = ACCOUNT.Total_Level % 10;
			m_gauge_upgrade.value = Mathf.Clamp01((remain_level + 1) / 10f);
		}

		m_label_upgrade_cost.text = STRING.ToNumberString(ACCOUNT.body_upgrade_cost);
		m_label_cell.text = STRING.ToNumberString(ACCOUNT.Cell.Value);
    }

    /// <summary>
    /// Opens the body promotion info popup.
    /// </summary>
    public void OnButton_MoreDetail()
    {
        UI.SetVisiblePanel<Popup_Body_PromotionInfo>(true);
    }
}
