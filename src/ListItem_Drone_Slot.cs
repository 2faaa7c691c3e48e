/*
 * Drone loadout slot that works like the booster slot, but on PLAYER.drones and
 * ACCOUNT.drone_slots. Bind shows the equipped drone's icon or the locked label, a double click
 * unequips, a drag start lifts the drone out and clears the slot, and a dropped DragItem_Drone
 * equips its drone. Each change calls Invalidate on UIPanel_Lobby_Drone.
 */
using UnityEngine;

public class ListItem_Drone_Slot : MonoBehaviour 
{
	public int index;

	bool m_is_available;

	UISprite	m_sprite_icon;
	UISprite	m_sprite_on_hover;

	UILabel		m_label_cost;										

	Transform	m_group_locked;										// UI: 드론 슬롯 잠김

	float		m_last_click_time;									// 클릭 시간(더블 클릭 판정용)

	void Awake()
	{
		m_sprite_icon		= transform.FindChild("Sprite_Icon") .GetComponent<UISprite>();
		m_sprite_on_hover 	= transform.FindChild("Frame_OnHover") .GetComponent<UISprite>();
		m_sprite_on_hover.gameObject.SetActive(false);

		m_group_locked		= transform.FindChild("Label_Locked");
	}

	/// UI: 데이터 설정
	public void Bind()
	{
		// Only indexes below the unlocked drone slot count accept clicks and drops.
		m_is_available = index < ACCOUNT.drone_slots.Value;
		m_sprite_icon.gameObject.SetActive(m_is_available);
		if(m_group_locked != null)
			m_group_locked.gameObject.SetActive(!m_is_available);

		if(m_is_available)
		{
			INST.Drone drone = PLAYER.drones[index];
			if(drone != null)
			{
				m_sprite_icon.gameObject.SetActive(true);
				m_sprite_icon.spriteName = drone.Info.sprite_icon;					
			}
			else
				m_sprite_icon.gameObject.SetActive(false);
		}
	}

	/// 슬롯 클릭 이벤트
	void OnClick()
	{
		if(m_is_available == false) 
			return;
		if(PLAYER.drones[index] == null)
			return;
		
		// Clicks less than 0.5 s apart unequip the drone; a single click only stores its time.
		if(Time.time - m_last_click_time < 0.5f)	// 더블 클릭시 드론 해제
		{
			PLAYER.drones[index] = null;
			UI.GetPanel<UIPanel_Lobby_Drone>().Invalidate();								
		}
		else
			m_last_click_time = Time.time;
	}

	/// 슬롯 위에 드래그 아이템이 올려진 경우
	void OnDragOver()
	{
		m_sprite_on_hover.gameObject.SetActive(true);
	}

	/// 슬롯 위에서 드래그 아이템이 이탈한 경우
	void OnDragOut()
	{
		m_sprite_on_hover.gameObject.SetActive(false);
	}

	/// 드래그 아이템이 슬롯에 드랍된 경우
	void OnDrop(GameObject drop_item)
	{
		if(m_is_available == false)
			return;

		if(drop_item != null)
		{
			DragItem_Drone drag_item = drop_item.GetComponent<DragItem_Drone>();
			if(drag_item != null)
			{			
				INST.Drone drone = drag_item.GetDrone();

				// Any other slot holding the dropped drone receives this slot's previous drone, so
				// the two drones swap places.
				for(int n = 0; n < PLAYER.drones.Length; ++n )
				{
					if(PLAYER.drones[n] == drone && n != index)
						PLAYER.drones[n] = PLAYER.drones[index];
				}

				PLAYER.drones[index] = drone;
				UI.GetPanel<UIPanel_Lobby_Drone>().Invalidate();

				SOUND.PlaySound ("Sound/Effect/UI/on_equip_2", 0.75f); 
			}
		}
	}

	/// 슬롯으로부터 드래그 이벤트가 시작된 경우
	protected void OnDragStart() 
	{
		if(PLAYER.drones[index] == null)
			return;
		
		//---------------------------------------------------------------------------------------
		// 드래그 오브젝트 생성		
		//---------------------------------------------------------------------------------------
		GameObject drag_object = OBJ.CreateObject("UI/Prefabs/DragItem/DragItem_Drone", UI.GetRoot().transform);	
		drag_object.transform.position		= transform.position;
		drag_object.transform.localRotation	= transform.localRotation;
		drag_object.transform.localScale 	= transform.localScale;
		
		// Setting the touch's dragged object lets NGUI pass it to the OnDrop of the slot it is
		// released over.
		UICamera.currentTouch.dragged 	= drag_object;
		
		DragItem_Drone drag_item = drag_object.GetComponent<DragItem_Drone>();
		if(drag_item != null)
			drag_item.Bind(PLAYER.drones[index]);

		SOUND.PlaySound ("Sound/Effect/UI/on_equip_1", 0.75f); 

		// The drone leaves the slot when the drag starts; the drag item already holds it from the
		// Bind above.
		PLAYER.drones[index] = null;
		UI.GetPanel<UIPanel_Lobby_Drone>().Invalidate();
	}
}
