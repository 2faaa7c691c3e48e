/*
 * Lobby booster slot. Bind shows the lock icon when index is at or above booster_slots. For an
 * unlocked slot it shows the booster's icon and count, or disables those widgets when the slot is
 * empty.
 */
using UnityEngine;

public class UI_LobbyMain_Slot_Booster : MonoBehaviour {
	
	UISprite m_icon;
	UISprite m_icon_lock;
	UILabel m_label_count;

	public int index;

	// Use this for initialization
	void Awake () {
		m_icon = transform.FindChild("Icon").GetComponent<UISprite>();
		m_icon_lock = transform.FindChild("Icon_Lock").GetComponent<UISprite>();
		m_label_count = transform.FindChild("Label_Count").GetComponent<UILabel>();
	}
	
	public void Bind()
	{
		bool isActive = index < ACCOUNT.booster_slots.Value;

		m_icon_lock.gameObject.SetActive(!isActive);
		m_icon.gameObject.SetActive(isActive);
		m_label_count.gameObject.SetActive(isActive);

		if(isActive)
		{
			if(PLAYER.boosters[index] != null)
			{
				m_icon.enabled = true;
				m_label_count.enabled = true;

				m_icon.spriteName = PLAYER.boosters[index].Info.sprite_icon;
				m_label_count.text = "x " + PLAYER.boosters[index].count;
			}
			else
			{
				// An empty unlocked slot keeps its icon and count objects active but disables
				// their widgets, so it shows blank rather than locked.
				m_icon.enabled = false;
				m_label_count.enabled = false;
			}
		}
	}
}
