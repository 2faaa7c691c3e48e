using UnityEngine;

/// <summary>
/// Lobby summary entry for the weapon in slot index. Bind shows the GameObject only when the slot
/// is unlocked and holds a weapon, then fills icon, level and name.
/// </summary>
public class UI_LobbyMain_Equip_Weapon : MonoBehaviour {
	
	UISprite m_sprite_icon;
	UILabel m_label_level;
	UILabel m_label_name;
	public int index;

	// Use this for initialization
	void Awake () {
		m_sprite_icon = this.transform.FindChild("Icon").GetComponent<UISprite>();
		m_label_name = this.transform.FindChild("Name").GetComponent<UILabel>();
		m_label_level = this.transform.FindChild("Level").GetComponent<UILabel>();
	}

	public void Bind()
	{
		// The slot check runs first, so PLAYER.weapons is read only for indices below
		// weapon_slots.
		bool is_visible = index < ACCOUNT.weapon_slots.Value && PLAYER.weapons[index] != null;
		this.gameObject.SetActive(is_visible);

		if(is_visible)
		{
			INST.Weapon weapon = PLAYER.weapons[index];
			m_sprite_icon.spriteName = weapon.Info.sprite_icon_on;
			m_label_level.text = string.Empty + weapon.level;
			m_label_name.text = string.Empty + weapon.Info.caption;
		}
	}
}
