/*
 * Lets an owned weapon's list icon be dragged. BindWeapon stores the instance during the row's
 * Bind, and OnDragStart spawns a DragItem_Weapon at the icon's position, registers it as the
 * touch's dragged object and binds the weapon to it.
 */
using UnityEngine;

public class ListItem_Weapon_Icon : MonoBehaviour
{
    INST.Weapon     m_weapon;

    public void BindWeapon( INST.Weapon weapon )
    {
        m_weapon = weapon;
    }

    protected void OnDragStart ()
    {
        if (m_weapon.level == 0)
        {
            return;
        }
        GameObject obj = OBJ.CreateObject("UI/Prefabs/DragItem/DragItem_Weapon", UI.GetRoot().transform);
        obj.transform.position      = transform.position;
        obj.transform.localRotation = transform.localRotation;
        obj.transform.localScale    = transform.localScale;

        UICamera.currentTouch.dragged = obj;

        DragItem_Weapon item = obj.GetComponent<DragItem_Weapon>();
        if (item != null)
        {
            item.Bind( m_weapon);
        }

        SOUND.PlaySound("Sound/Effect/UI/on_equip_1", 0.75f);
    }
}
