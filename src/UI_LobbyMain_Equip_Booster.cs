/*
 * Lobby summary entry for the booster in slot index. Bind shows the GameObject only when the slot
 * is unlocked and holds a booster, then fills icon, name and count.
 */
using UnityEngine;

public class UI_LobbyMain_Equip_Booster : MonoBehaviour {
	
	UISprite m_sprite_icon;
	UILabel m_label_name;
	UILabel m_label_count;

	public int index;

	// Use this for initialization
	void Awake () {
		m_sprite_icon = this.transform.FindChild("Icon").GetComponent<UISprite>();
		m_label_name = this.transform.FindChild("Name").GetComponent<UILabel>();
		m_label_count = this.transform.FindChild("Count").GetComponent<UILabel>();
	}
	
	public void Bind()
	{
		// The slot check runs first, so PLAYER.boosters is read only for indices below
		// booster_slots.
		bool is_visible = index < ACCOUNT.booster_slots.Value && PLAYER.boosters[index] != null;
		this.gameObject.SetActive(is_visible);

		if(is_visible)
		{
			INST.Booster booster = PLAYER.boosters[index];
			m_sprite_icon.spriteName = booster.Info.sprite_icon;
			m_label_name.text = string.Empty + booster.Info.caption;
			m_label_count.text = "x" + booster.count;
		}
	}
}
