/*
 * Lets an owned drone be dragged out of the drone list. BindDrone stores the drone, and a drag
 * start spawns a DragItem_Drone that carries it to a drone slot. Unlike a slot drag, this drag
 * removes nothing from the loadout.
 */
using UnityEngine;

public class ListItem_Drone_Icon : MonoBehaviour 
{
	INST.Drone   m_drone;

	public void BindDrone(INST.Drone drone)
	{
		m_drone = drone;
	}

	/// 슬롯으로부터 드래그 이벤트가 시작된 경우
	protected void OnDragStart() 
	{
		// Unowned or empty entries cannot be dragged.
		if(m_drone == null || m_drone.level == 0)
			return;
		
		//---------------------------------------------------------------------------------------
		// 드래그 오브젝트 생성		
		//---------------------------------------------------------------------------------------
		GameObject drag_object = OBJ.CreateObject("UI/Prefabs/DragItem/DragItem_Drone", UI.GetRoot().transform);	
		drag_object.transform.position		= transform.position;
		drag_object.transform.localRotation	= transform.localRotation;
		drag_object.transform.localScale 	= transform.localScale;
		
		UICamera.currentTouch.dragged = drag_object;		
			
		DragItem_Drone drag_item = drag_object.GetComponent<DragItem_Drone>();
		if(drag_item != null)
			drag_item.Bind(m_drone);

		SOUND.PlaySound ("Sound/Effect/UI/on_equip_1", 0.75f); 
	}	

}
