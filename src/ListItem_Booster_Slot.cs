/*
 * Shows one booster loadout slot and edits PLAYER.boosters[index] through NGUI events: Bind draws
 * it, a double click empties it, a drag start lifts the booster into a drag object, and a dropped
 * DragItem_Booster equips one. Every edit calls Invalidate on UIPanel_Lobby_Booster so the lobby
 * can redraw the slots. Bind must run before clicks or drops do anything, because m_is_available
 * is only set there.
 */
using UnityEngine;

public class ListItem_Booster_Slot : MonoBehaviour 
{
	public int index;

	bool m_is_available;

	UISprite	m_sprite_icon;
	UISprite	m_sprite_on_hover;

	UILabel		m_label_count;										

	Transform	m_group_locked;										// UI: 부스터 슬롯 잠김

	float		m_last_click_time;									// 클릭 시간(더블 클릭 판정용)

	void Awake()
	{
		m_sprite_icon		= transform.FindChild("Sprite_Icon") .GetComponent<UISprite>();
		m_sprite_on_hover 	= transform.FindChild("Frame_OnHover") .GetComponent<UISprite>();
		m_sprite_on_hover.gameObject.SetActive(false);

		m_group_locked		= transform.FindChild("Sprite_Locked");
		m_label_count		= transform.FindChild("Label_Count").GetComponent<UILabel>();
	}

	/// UI: 데이터 설정
	public void Bind()
	{
		// Only indexes below the unlocked slot count are usable; with 3 unlocked slots, indexes 0
		// to 2 work and index 3 stays locked.
		m_is_available = index < ACCOUNT.booster_slots.Value;
		m_sprite_icon.gameObject.SetActive(m_is_available);
		m_label_count.gameObject.SetActive(false);

		if(m_group_locked != null)
			m_group_locked.gameObject.SetActive(!m_is_available);

		if(m_is_available)
		{
			INST.Booster booster = PLAYER.boosters[index];
			if(booster != null)
			{
				m_sprite_icon.gameObject.SetActive(true);
				m_sprite_icon.spriteName 	= booster.Info.sprite_icon;
				
				// UI: 부스터를 보유중인 경우 보유 수량 표시
				m_label_count.gameObject.SetActive(true);
				m_label_count.text 			= "x" + booster.count;					
			}
			else
				m_sprite_icon.gameObject.SetActive(false);
		}
		else if(m_group_locked != null)
			m_group_locked.gameObject.SetActive(true);
	}

	/// 슬롯 클릭 이벤트
	void OnClick()
	{
		if(m_is_available == false) 
			return;
		if(PLAYER.boosters[index] == null)
			return;
		
		// Two clicks less than 0.5 s apart clear the slot. A click at 4.0 s only stores its time,
		// and a second click at 4.3 s (0.3 s later) empties the slot.
		if(Time.time - m_last_click_time < 0.5f)	// 더블 클릭시 부스터 해제
		{
			PLAYER.boosters[index] = null;
			UI.GetPanel<UIPanel_Lobby_Booster>().Invalidate();								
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
			DragItem_Booster drag_item = drop_item.GetComponent<DragItem_Booster>();
			if(drag_item != null)
			{			
				INST.Booster booster = drag_item.GetBooster();

				// 다른 자리에 배치중이면 기존 위치의 것과 교체
				for(int n = 0; n < PLAYER.boosters.Length; ++n )
				{
					if(PLAYER.boosters[n] == booster && n != index)
						PLAYER.boosters[n] = PLAYER.boosters[index];
				}

				PLAYER.boosters[index] = booster;
				UI.GetPanel<UIPanel_Lobby_Booster>().Invalidate();

				SOUND.PlaySound ("Sound/Effect/UI/on_equip_2", 0.75f); 
			}
		}
	}

	/// 슬롯으로부터 드래그 이벤트가 시작된 경우
	protected void OnDragStart() 
	{
		if(PLAYER.boosters[index] == null)
			return;
		
		//---------------------------------------------------------------------------------------
		// 드래그 오브젝트 생성		
		//---------------------------------------------------------------------------------------
		GameObject drag_object = OBJ.CreateObject("UI/Prefabs/DragItem/DragItem_Booster", UI.GetRoot().transform);	
		drag_object.transform.position		= transform.position;
		drag_object.transform.localRotation	= transform.localRotation;
		drag_object.transform.localScale 	= transform.localScale;
		
		// Giving the new object to the current touch makes NGUI treat it as the dragged item, so
		// the OnDrop of the target under the release point receives it.
		UICamera.currentTouch.dragged 	= drag_object;
		
		DragItem_Booster drag_item = drag_object.GetComponent<DragItem_Booster>();
		if(drag_item != null)
			drag_item.Bind(PLAYER.boosters[index]);

		SOUND.PlaySound ("Sound/Effect/UI/on_equip_1", 0.75f); 

		// The slot is emptied as soon as the drag starts, before any drop is known; the drag item
		// already holds the booster from the Bind above.
		PLAYER.boosters[index] = null;
		UI.GetPanel<UIPanel_Lobby_Booster>().Invalidate();
	}
}
