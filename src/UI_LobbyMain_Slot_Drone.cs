/*
 * Lobby drone slot. Bind shows the lock icon when index is at or above drone_slots. For an
 * unlocked slot it shows the drone's icon and level, or disables those widgets when the slot is
 * empty.
 */
using UnityEngine;

public class UI_LobbyMain_Slot_Drone : MonoBehaviour {
	
	UISprite m_icon;
	UISprite m_icon_lock;
	UILabel m_label_level;

	public int index;

	// Use this for initialization
	void Awake () {
		m_icon = transform.FindChild("Icon").GetComponent<UISprite>();
		m_icon_lock = transform.FindChild("Icon_Lock").GetComponent<UISprite>();
		m_label_level = transform.FindChild("Label_Level").GetComponent<UILabel>();
	}
	
	public void Bind()
	{
		bool isActive = index < ACCOUNT.drone_slots.Value;

		m_icon_lock.gameObject.SetActive(!isActive);
		m_icon.gameObject.SetActive(isActive);
		m_label_level.gameObject.SetActive(isActive);

		if(isActive)
		{
			if(PLAYER.drones[index] != null)
			{
				m_icon.enabled = true;
				m_label_level.enabled = true;

				m_icon.spriteName = PLAYER.drones[index].Info.sprite_icon;
				m_label_level.text = string.Empty + PLAYER.drones[index].level;
			}
			else
			{
				// An empty unlocked slot keeps its icon and level objects active but disables
				// their widgets, so it shows blank rather than locked.
				m_icon.enabled = false;
				m_label_level.enabled = false;
			}
		}
	}
}
