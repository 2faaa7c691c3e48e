/*
 * Drag item that carries one weapon: Bind stores it, shows its icon and starts the drag at once,
 * then turns on cloneOnDrag.
 */
using UnityEngine;

public class DragItem_Weapon : UIDragDropItem
{
	UISprite m_sprite;
	INST.Weapon m_weapon;

	public INST.Weapon GetWeapon()
	{
		return m_weapon;
	}

	public void Bind(INST.Weapon weapon)
	{
		m_weapon = weapon;

		m_sprite = transform.FindChild("Sprite").GetComponent<UISprite>();
		m_sprite.spriteName = m_weapon.Info.sprite_icon;

		mDragging = true;
		
		Start();
		OnDragDropStart();
		
		cloneOnDrag = true;
	}
}
