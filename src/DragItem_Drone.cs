/*
 * Drag item that carries one drone: Bind stores it, shows its icon and starts the drag at once,
 * then turns on cloneOnDrag.
 */
using UnityEngine;

public class DragItem_Drone : UIDragDropItem
{
	UISprite m_sprite;
	INST.Drone m_drone;

	public INST.Drone GetDrone()
	{
		return m_drone;
	}

	public void Bind(INST.Drone drone)
	{
		m_drone = drone;

		m_sprite = transform.FindChild("Sprite").GetComponent<UISprite>();
		m_sprite.spriteName = m_drone.Info.sprite_icon;

		mDragging = true;
		
		Start();
		OnDragDropStart();
		
		cloneOnDrag = true;
	}
}
