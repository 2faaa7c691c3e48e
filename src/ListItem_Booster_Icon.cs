/*
 * Makes a booster icon draggable. When a drag starts it spawns a DragItem_Booster under the UI
 * root with the icon's position, rotation and scale. It then sets that clone as the current
 * touch's dragged object, binds the stored booster to it and plays the equip sound.
 */
using UnityEngine;

public class ListItem_Booster_Icon : MonoBehaviour {
	
	INST.Booster m_booster;	
	
	public ListItem_Booster_Icon () {
	}
	
	public void BindBooster(INST.Booster booster)
	{
		m_booster = booster;
	}

	protected void OnDragStart()
	{
		var clone = OBJ.CreateObject("UI/Prefabs/DragItem/DragItem_Booster", UI.GetRoot().transform);
        clone.transform.position = this.transform.position;		
        clone.transform.localRotation = this.transform.localRotation;
        clone.transform.localScale = this.transform.localScale;

        UICamera.currentTouch.dragged = clone;
        DragItem_Booster dragItem = clone.GetComponent<DragItem_Booster>();
        if (null != dragItem)
        {
            dragItem.Bind(m_booster);
        }

		SOUND.PlaySound("Sound/Effect/UI/on_equip_1", 0.75f, false);
	}
}
