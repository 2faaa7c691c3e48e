/*
 * In-game weapon slot button. Start uses PLAYER.weapons and ACCOUNT.weapon_slots to decide whether
 * the slot holds a weapon and is unlocked. From that it sets the collider, lock, icon, level and
 * button color. Pressing an unlocked, equipped slot asks the main game panel to select it, and
 * OnSelectWeapon shows the frame only on the matching slot.
 */
using UnityEngine;

public class UI_Button_Slot_Weapon : MonoBehaviour {
	
	UISprite m_frame;
	UISprite m_button;
	UISprite m_icon;
	UISprite m_lock;
	UILabel m_label_level;

	bool m_is_available = true;
	bool m_is_equipped = true;

	public int index;
	// Use this for initialization
	void Awake () {
		m_frame = this.transform.FindChild("Sprite_Frame").GetComponent<UISprite>();
		m_button = this.transform.FindChild("Sprite_Button").GetComponent<UISprite>();
		m_icon = this.transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
		m_lock = this.transform.FindChild("Sprite_Lock").GetComponent<UISprite>();
		m_label_level = this.transform.FindChild("Label_Level").GetComponent<UILabel>();
	}

	void Start()
	{
		m_is_equipped = PLAYER.weapons[index] != null;
		// Unlocked means index is below weapon_slots: 2 slots unlock indices 0 and 1. Locked slots
		// get their collider disabled, so they take no presses.
		m_is_available = index <= ACCOUNT.weapon_slots.Value - 1;

		this.gameObject.GetComponent<BoxCollider>().enabled = m_is_available;

		m_lock.gameObject.SetActive(m_is_available == false);
		m_label_level.gameObject.SetActive(m_is_equipped);
		m_icon.gameObject.SetActive(m_is_equipped);

		if(m_is_equipped)
		{
			m_icon.spriteName = PLAYER.weapons[index].Info.sprite_icon_on;
			m_label_level.text = "" + PLAYER.weapons[index].level;
		}

		if(m_is_available)
		{
			m_button.spriteName = "icon_circle_blue";
		}
		else
		{
			m_button.spriteName = "icon_circle_gray";
		}
	}

	public void OnSelectWeapon(int selected_index)
	{
		bool is_selected = this.index == selected_index;
		m_frame.gameObject.SetActive(is_selected);
	}

	public void Process(float deltaTime)
	{
		// Spins the selection frame at 180 degrees per second of the deltaTime the caller passes
		// in.
		m_frame.transform.Rotate(Vector3.forward, deltaTime * 180);
	}

	void OnPress(bool isPressed)
	{
		if(isPressed && m_is_available && m_is_equipped)
		{
			UI.GetPanel<UIPanel_Game_Main>().OnSelectWeapon(index);
		}
	}
}
