/*
 * Drag item that carries one booster: Bind stores it, shows its icon and starts the drag at once,
 * then turns on cloneOnDrag.
 */
using UnityEngine;

public class DragItem_Booster : UIDragDropItem
{
	UISprite m_sprite;
	INST.Booster m_booster;

	public INST.Booster GetBooster()
	{
		return m_booster;
	}

	public void Bind(INST.Booster booster)
	{
		m_booster = booster;

		m_sprite = transform.FindChild("Sprite").GetComponent<UISprite>();
		m_sprite.spriteName = m_booster.Info.sprite_icon;

		mDragging = true;
		
		Start();
		OnDragDropStart();
		
		cloneOnDrag = true;
	}
}
