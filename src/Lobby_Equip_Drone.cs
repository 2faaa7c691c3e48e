/*
 * Lobby page for the three drone slots. OnInvalidate rebinds each slot widget, and the popup
 * button opens the drone panel. Press, drag and release move the page sideways, and Update eases a
 * short swipe back to x = 0.
 */
using UnityEngine;

public class Lobby_Equip_Drone : MonoBehaviour
{
    UI_LobbyMain_Slot_Drone m_drone_slot_1;
    UI_LobbyMain_Slot_Drone m_drone_slot_2;
    UI_LobbyMain_Slot_Drone m_drone_slot_3;


    float m_pos_x;
    Vector2 m_pressed_pos = Vector2.zero;
    float m_drag_sensitivity = 30.0f;

    void Awake()
    {
        BindUI();
    }

    // Use this for initialization
    void Start()
    {
    }

    void BindUI()
    {
        // Groups
        Transform group_drone = transform.FindChild("Group_Drone");

        m_drone_slot_1 = group_drone.FindChild("Slot_1").GetComponent< UI_LobbyMain_Slot_Drone >();
        m_drone_slot_2 = group_drone.FindChild("Slot_2").GetComponent< UI_LobbyMain_Slot_Drone >();
        m_drone_slot_3 = group_drone.FindChild("Slot_3").GetComponent<UI_LobbyMain_Slot_Drone>();
    }

    public void OnInvalidate()
    {
        m_drone_slot_1.Bind();
        m_drone_slot_2.Bind();
        m_drone_slot_3.Bind();
    }

    public void OnButton_Popup_Drones()
    {
        SOUND.PlaySound("Sound/Effect/UI/click_4", 0.75f);
        UI.SetVisiblePanel<UIPanel_Lobby_Drone>(true);
    }

    void Update()
    {
        if (m_pos_x != 0.0f)
        {
            // Eases toward zero at a rate of 10 per second scaled by frame time. Once within 0.01
            // it snaps to 0, which also stops further updates because this block runs only for a
            // non-zero offset.
            m_pos_x = Mathf.Lerp(m_pos_x, 0.0f, Time.deltaTime * 10.0f);
            if (Mathf.Abs(m_pos_x) <= 0.01f)
            {
                m_pos_x = 0.0f;
            }

            Vector3 pos = transform.localPosition;
            pos.x = m_pos_x;
            transform.localPosition = pos;
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            m_pressed_pos = transform.localPosition;
            m_pos_x = 0.0f;
        }
        else
        {
            if (m_pressed_pos.x < -m_drag_sensitivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Next();
            }
            else if (m_pressed_pos.x > m_drag_sensitivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Prev();
            }
            else
            {
                // Update eases this stored offset back to zero; a page released at exactly x = 0
                // needs no movement.
                m_pos_x = transform.localPosition.x;
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Only x follows the drag; the rest of m_pressed_pos stays as it was captured at press.
        m_pressed_pos.x += delta.x;
        transform.localPosition = m_pressed_pos;
    }
}
