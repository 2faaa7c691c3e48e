/*
 * Shop row for one booster type. Bind(info) stores the static info, and Bind() fills name, icon,
 * description, cooldown, owned count and price. It also hands the account's booster instance to
 * the icon so that it can be dragged. OnButton_Buy spends cells on one more unit, invalidates the
 * booster panel, plays sound and glow feedback, and saves.
 */
using UnityEngine;

public class ListItem_Booster : MonoBehaviour {

	INFO.BoosterInfo m_booster_info;
	INST.Booster m_booster;

	UISprite m_sprite_icon;
	UILabel m_label_name;
	UILabel m_label_desc;
	UILabel m_label_desc_value;
	UILabel m_label_cooltime;
	UILabel m_label_count;

	UILabel m_label_price;

	GameObject m_group_locked;
	GameObject m_group_buy;

	ListItem_Booster_Icon m_icon;

	void Awake()
	{
		m_label_name = transform.FindChild("Label_Name").GetComponent<UILabel>();
		m_sprite_icon = transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
		m_label_desc = transform.FindChild("Label_Desc").GetComponent<UILabel>();
		m_label_cooltime = transform.FindChild("Label_CoolTime").GetComponent<UILabel>();
		m_label_desc_value = transform.FindChild("Label_Desc_Value").GetComponent<UILabel>();
		m_label_count = transform.FindChild("Label_Count").GetComponent<UILabel>();
		m_icon = m_sprite_icon.transform.GetComponent<ListItem_Booster_Icon>();
		
		m_group_buy = transform.FindChild("Button_Buy").gameObject;
		m_label_price = m_group_buy.transform.FindChild("Label_Cell").GetComponent<UILabel>();

		m_group_locked = transform.FindChild("Group_Locked").gameObject;
	}

	public void Bind(INFO.BoosterInfo booster_info)
	{
		m_booster_info = booster_info;
		Bind();
	}

	public void Bind()
	{
		if(m_booster_info != null)
		{
			m_label_name.text = m_booster_info.caption;
			m_sprite_icon.spriteName = m_booster_info.sprite_icon;
			m_label_desc.text = m_booster_info.desc;
			
			int cooltime = (int)m_booster_info.cooltime;
			m_label_cooltime.text = TEXT.Word["COOLTIME"] + cooltime + TEXT.Word["SEC"];

			// The instance is looked up by the info key, and the icon gets it even when it is
			// null. With no instance, the description uses the info's base value and the count
			// label is left as it was.
			m_booster = ACCOUNT.boosters[m_booster_info.key];
			m_icon.BindBooster(m_booster);
			if(m_booster != null)
			{
				m_label_count.text = "x" + m_booster.count;
				m_label_desc_value.text = string.Format(m_booster_info.desc_value, m_booster.GetValue());
			}
			else
			{
				m_label_desc_value.text = string.Format(m_booster_info.desc_value, m_booster_info.value);
			}
			
			m_label_price.text = STRING.ToNumberString(m_booster_info.price);
		}

		// This runs even when no info is bound. The buy button shows only when at least one
		// booster slot exists; with zero slots the locked group shows instead.
		bool isUnlock = ACCOUNT.booster_slots.Value > 0;
		m_group_buy.SetActive(isUnlock);
		m_group_locked.SetActive(!isUnlock);
	}
	
	public void OnButton_Buy()
	{
		// m_booster and m_booster_info come from the last Bind, so Bind must run before a
		// purchase.
		if(ACCOUNT.Cell.Value >= m_booster_info.price)
		{
			ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - m_booster_info.price;

			m_booster.count++;

			UIPanel_Lobby_Booster panel = UI.GetPanel<UIPanel_Lobby_Booster>();
			panel.Invalidate();

			SOUND.PlaySound("Sound/Effect/UI/Sound_Buy_1", 0.75f, false);

			UI.Effect_Glow(Color.white);

			// Save runs after the cell balance, the count and the panel have all been updated.
			SAVE.Save();

			MANAGER.Analytics_Event("Lobby", "Booster_Buy", m_booster_info.key);
		}
		else
		{
			UI.MessageBox("ERROR_NOT_ENOUGHCELL");
		}
	}
}
