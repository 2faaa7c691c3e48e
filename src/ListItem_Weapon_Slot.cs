/*
 * One equipped-weapon slot in the lobby. Bind enables the slot when its index is below the
 * account's weapon slot count and shows the icon of PLAYER.weapons at that index. A double click
 * empties the slot, a weapon dropped on it is placed with a swap, and dragging from it starts a
 * drag carrying its weapon. Every change goes through PLAYER.weapons and then invalidates the
 * lobby weapon panel.
 */
using UnityEngine;

public class ListItem_Weapon_Slot : MonoBehaviour
{
    /// <summary>
    /// Position in PLAYER.weapons; it is assigned outside this class.
    /// </summary>
    public int          index;
    bool                m_is_available;
    UISprite            m_sprite_icon;
    UISprite            m_sprite_on_hover;
    GameObject          m_sprite_locked;
    float               m_last_click_time;

    private void Awake()
    {
        m_sprite_icon = transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
        m_sprite_on_hover = transform.FindChild("Frame_OnHover").GetComponent<UISprite>();
        m_sprite_on_hover.gameObject.SetActive(false);

        // The lock sprite is optional; slots without it skip the lock overlay in Bind.
        if (transform.FindChild("Sprite_Locked") != null)
        {
            m_sprite_locked = transform.FindChild("Sprite_Locked").gameObject;
        }
    }

    public void Bind()
    {
        m_is_available = index < ACCOUNT.weapon_slots.Value;

        m_sprite_icon.gameObject.SetActive(m_is_available);

        if (m_sprite_locked != null)
        {
            m_sprite_locked.SetActive(!m_is_available);
        }

        if (m_is_available)
        {
            INST.Weapon weapon = PLAYER.weapons[index];
            if (weapon != null)
            {
                m_sprite_icon.gameObject.SetActive(true);
                m_sprite_icon.spriteName = weapon.Info.sprite_icon_on;
            }
            else
            {
                m_sprite_icon.gameObject.SetActive(false);
            }
        }
    }

    private void OnClick()
    {
        if (m_is_available && PLAYER.weapons[index] != null )
        {
            // Two clicks less than 0.5 s apart unequip: a click at 10.0 s and another at 10.3 s
            // clear the slot, while a second click at 10.7 s only restarts the timer.
            if( Time.time - m_last_click_time < 0.5f )
            {
                PLAYER.weapons[index] = null;
                UI.GetPanel<UIPanel_Lobby_Weapon>().Invalidate();
            }
            else
            {
                m_last_click_time = Time.time;
            }
        }
    }

    private void OnDragOver()
    {
        m_sprite_on_hover.gameObject.SetActive(true);
    }

    private void OnDragOut()
    {
        m_sprite_on_hover.gameObject.SetActive(false);
    }

    private void OnDrop(GameObject drop_item)
    {
        if (m_is_available && drop_item != null)
        {
            DragItem_Weapon item = drop_item.GetComponent<DragItem_Weapon>();
            if (item != null)
            {
                INST.Weapon weapon = item.GetWeapon();

                // Swap
                for (int i = 0; i < PLAYER.weapons.Length; ++i)
                {
                    // Wherever the dropped weapon already sits in another slot, that slot takes
                    // this slot's current weapon, possibly null. With [A, B, empty], dropping A on
                    // index 1 gives [B, A, empty]; a weapon not yet equipped simply replaces B.
                    if (PLAYER.weapons[i] == weapon && i != index)
                    {
                        PLAYER.weapons[i] = PLAYER.weapons[index];
                    }
                }

                PLAYER.weapons[index] = weapon;
                UI.GetPanel< UIPanel_Lobby_Weapon >().Invalidate();
                SOUND.PlaySound("Sound/Effect/UI/on_equip_2", 0.75f);
            }
        }
    }

    protected void OnDragStart()
    {
        if (PLAYER.weapons[index] == null)
        {
            return;
        }
        GameObject obj = OBJ.CreateObject("UI/Prefabs/DragItem/DragItem_Weapon", UI.GetRoot().transform);
        obj.transform.position      = transform.position;
        obj.transform.localRotation = transform.localRotation;
        obj.transform.localScale    = transform.localScale;

        UICamera.currentTouch.dragged = obj;

        DragItem_Weapon item        = obj.GetComponent<DragItem_Weapon>();
        if (item != null)
        {
            item.Bind(PLAYER.weapons[index]);
        }
        SOUND.PlaySound("Sound/Effect/UI/on_equip_1", 0.75f);
    }
}
