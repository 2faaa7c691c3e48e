/*
 * Shows four body-level gauges on a lobby page and lets the page be swiped. OnInvalidate maps each
 * account level to a gauge value, and OnPress and OnDrag move the page sideways with the touch. On
 * release, the page either asks the main lobby panel to change page or hands its offset to Update,
 * which eases it back to x = 0.
 */
using UnityEngine;

public class Lobby_Equip_Body : MonoBehaviour
{
    UISlider m_body_power;
    UISlider m_body_armor;
    UISlider m_body_battery;
    UISlider m_body_energy;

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
        Transform group_body        = transform.FindChild("Group_Body");

        m_body_power                = group_body.FindChild("Power").FindChild("Gauge").GetComponent<UISlider>();
        m_body_armor                = group_body.FindChild("Armor").FindChild("Gauge").GetComponent<UISlider>();
        m_body_battery              = group_body.FindChild("Battery").FindChild("Gauge").GetComponent<UISlider>();
        m_body_energy               = group_body.FindChild("Energy").FindChild("Gauge").GetComponent<UISlider>();
   }

   public void OnInvalidate()
    {
        // Ten levels fill a gauge: level 4 gives 0.4, and any level from 10 up is clamped to 1.
        m_body_power.value          = Mathf.Clamp01(ACCOUNT.power_level.Value * 0.1f);
        m_body_armor.value          = Mathf.Clamp01(ACCOUNT.armor_level.Value * 0.1f);
        m_body_battery.value        = Mathf.Clamp01(ACCOUNT.battery_level.Value * 0.1f);
        m_body_energy.value         = Mathf.Clamp01(ACCOUNT.energy_level.Value * 0.1f);
    }

   public void OnButton_Popup_Body()
   {
        SOUND.PlaySound("Sound/Effect/UI/click_4", 0.75f);
        UI.SetVisiblePanel<UIPanel_Lobby_Body>(true);
   }

    void Update()
    {
        if (m_pos_x != 0.0f)
        {
            // Each frame closes deltaTime × 10 of the remaining gap; at 60 fps an offset of 30
            // becomes 25. The offset snaps to 0 once within 0.01, so the easing ends.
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
            // Resetting m_pos_x stops any running spring-back, so Update does not fight the drag.
            m_pressed_pos = transform.localPosition;
            m_pos_x = 0.0f;
        }
        else
        {
            // Releasing more than 30 units left goes to the next page and more than 30 right to
            // the previous one; smaller offsets spring back.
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
                m_pos_x = transform.localPosition.x;
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        m_pressed_pos.x += delta.x;
        transform.localPosition = m_pressed_pos;
    }
}
