/*
 * Lobby weapon slot with two add-on buttons. Bind shows the lock icon when index is at or above
 * weapon_slots. For an unlocked slot holding a weapon it shows the icon, the level, and each
 * add-on's sprite and lock overlay. For an empty unlocked slot it hides the icon, the level and
 * the add-on group.
 */
using UnityEngine;

public class UI_LobbyMain_Slot_Weapon : MonoBehaviour {
	
	UISprite m_icon;
	UISprite m_icon_lock;

	GameObject m_group_addon;
	UILabel m_label_level;

	UISprite m_addon_1;
	UISprite m_addon_2;
	GameObject m_addon_1_lock;
	GameObject m_addon_2_lock;

	public int index;

	// Use this for initialization
	void Awake () {
		m_icon = transform.FindChild("Icon").GetComponent<UISprite>();
		m_icon_lock = transform.FindChild("Icon_Lock").GetComponent<UISprite>();
		
		m_group_addon = transform.FindChild("Group_AddOn").gameObject;
		m_label_level = transform.FindChild("Label_Level").GetComponent<UILabel>();

		m_addon_1 = m_group_addon.transform.FindChild("Button_Addon_1").GetComponent<UISprite>();
		m_addon_2 = m_group_addon.transform.FindChild("Button_Addon_2").GetComponent<UISprite>();
		
		m_addon_1_lock = m_addon_1.transform.FindChild("Sprite_Lock").gameObject;
		m_addon_2_lock = m_addon_2.transform.FindChild("Sprite_Lock").gameObject;
	}
	
	public void Bind()
	{
		bool isActive = index < ACCOUNT.weapon_slots.Value;

		m_icon_lock.gameObject.SetActive(!isActive);
		m_icon.gameObject.SetActive(isActive);
		m_label_level.gameObject.SetActive(isActive);
		m_group_addon.SetActive(isActive);

		if(isActive)
		{
			if(PLAYER.weapons[index] != null)
			{
				m_icon.enabled = true;
				m_label_level.enabled = true;

				INST.Weapon weapon = PLAYER.weapons[index];

				m_icon.spriteName = weapon.Info.sprite_icon_on;
				m_label_level.text = string.Empty + weapon.level;

				// Button 1 follows the LASER state and addons[0]; button 2 follows ASSAULT and
				// addons[1]. HAVE uses the on sprite, LOCK uses the off sprite plus the lock
				// overlay, and any other state falls back to AddOn_Unknown with no lock.
				INFO.ADDON_STATE state0 = weapon.GetAddonState(INFO.ADDON_TYPE.LASER);
				INFO.ADDON_STATE state1 = weapon.GetAddonState(INFO.ADDON_TYPE.ASSAULT);

				string sprite0 = "AddOn_Unknown";
				string sprite1 = "AddOn_Unknown";

				if(state0 == INFO.ADDON_STATE.HAVE)
				{
					sprite0 = weapon.Info.addons[0].sprite_name_on;
				}
				else if(state0 == INFO.ADDON_STATE.LOCK)
				{
					sprite0 = weapon.Info.addons[0].sprite_name_off;
				}

				if(state1 == INFO.ADDON_STATE.HAVE)
				{
					sprite1 = weapon.Info.addons[1].sprite_name_on;
				}
				else if(state1 == INFO.ADDON_STATE.LOCK)
				{
					sprite1 = weapon.Info.addons[1].sprite_name_off;
				}

				m_addon_1.spriteName = sprite0;
				m_addon_2.spriteName = sprite1;

				m_addon_1_lock.SetActive(state0 == INFO.ADDON_STATE.LOCK);
				m_addon_2_lock.SetActive(state1 == INFO.ADDON_STATE.LOCK);
			}
			else
			{
				m_icon.enabled = false;
				m_label_level.enabled = false;
				// Group_AddOn was enabled above because the slot is unlocked, so it is turned off
				// again here for an empty slot.
				m_group_addon.SetActive(false);
			}
		}
	}
}
