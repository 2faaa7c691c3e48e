/*
 * Shows the body upgrade levels as four gauges, refreshes the weapon, drone and booster slots,
 * opens the matching lobby panels from its buttons, and lets the group be swiped sideways. The
 * references are found once in Awake and used by OnInvalidate. On release of a drag, a position
 * past 30 units either way pages the lobby main panel next or back; anything less is handed to
 * Update, which eases the group to x 0.
 */
using UnityEngine;

public class Lobby_Group_Equip : MonoBehaviour
{
    // bind.
    private UISlider m_body_power;
    private UISlider m_body_armor;
    private UISlider m_body_battery;
    private UISlider m_body_energy;

    private UI_LobbyMain_Slot_Weapon m_weapon_slot_1;
    private UI_LobbyMain_Slot_Weapon m_weapon_slot_2;
    private UI_LobbyMain_Slot_Weapon m_weapon_slot_3;

    private UI_LobbyMain_Slot_Drone m_drone_slot_1;
    private UI_LobbyMain_Slot_Drone m_drone_slot_2;
    private UI_LobbyMain_Slot_Drone m_drone_slot_3;

    private UI_LobbyMain_Slot_Booster m_booster_slot_1;
    private UI_LobbyMain_Slot_Booster m_booster_slot_2;

    /// <summary>
    /// m_pos_x is the x that Update is easing toward 0, and 0 means no easing runs; m_pressed_pos
    /// is the group's position during a drag, from the press plus each drag delta.
    /// </summary>
    private float m_pos_x = 0f;
    private Vector2 m_pressed_pos = Vector2.zero;
    private float m_drag_sensitivity = 30f;

    void Awake()
    {
        BindUI();
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Each lookup is chained, so the prefab must hold every child named here; a missing one stops
    /// Awake with an exception.
    /// </summary>
    void BindUI()
    {
        var group_body = this.transform.FindChild("Group_Body");

        m_body_power = group_body.FindChild("Power").FindChild("Gauge").GetComponent<UISlider>();
        m_body_armor = group_body.FindChild("Armor").FindChild("Gauge").GetComponent<UISlider>();
        m_body_battery = group_body.FindChild("Battery").FindChild("Gauge").GetComponent<UISlider>();
        m_body_energy = group_body.FindChild("Energy").FindChild("Gauge").GetComponent<UISlider>();

        var group_weapon = this.transform.FindChild("Group_Weapon");

        m_weapon_slot_1 = group_weapon.FindChild("Slot_1").GetComponent<UI_LobbyMain_Slot_Weapon>();
        m_weapon_slot_2 = group_weapon.FindChild("Slot_2").GetComponent<UI_LobbyMain_Slot_Weapon>();
        m_weapon_slot_3 = group_weapon.FindChild("Slot_3").GetComponent<UI_LobbyMain_Slot_Weapon>();

        var group_drone = this.transform.FindChild("Group_Drone");

        m_drone_slot_1 = group_drone.FindChild("Slot_1").GetComponent<UI_LobbyMain_Slot_Drone>();
        m_drone_slot_2 = group_drone.FindChild("Slot_2").GetComponent<UI_LobbyMain_Slot_Drone>();
        m_drone_slot_3 = group_drone.FindChild("Slot_3").GetComponent<UI_LobbyMain_Slot_Drone>();

        var group_booster = this.transform.FindChild("Group_Booster");

        m_booster_slot_1 = group_booster.FindChild("Slot_1").GetComponent<UI_LobbyMain_Slot_Booster>();
        m_booster_slot_2 = group_booster.FindChild("Slot_2").GetComponent<UI_LobbyMain_Slot_Booster>();
    }

    public void OnInvalidate()
    {
        // Body levels map to tenths of a full gauge: level 4 gives 0.4, level 10 fills it, and
        // anything higher is clamped to 1.
        m_body_power.value = Mathf.Clamp01(ACCOUNT.power_level.Value * 0.1f);
        m_body_armor.value = Mathf.Clamp01(ACCOUNT.armor_level.Value * 0.1f);
        m_body_battery.value = Mathf.Clamp01(ACCOUNT.battery_level.Value * 0.1f);
        m_body_energy.value = Mathf.Clamp01(ACCOUNT.energy_level.Value * 0.1f);

        m_weapon_slot_1.Bind();
        m_weapon_slot_2.Bind();
        m_weapon_slot_3.Bind();

        m_drone_slot_1.Bind();
        m_drone_slot_2.Bind();
        m_drone_slot_3.Bind();

        m_booster_slot_1.Bind();
        m_booster_slot_2.Bind();
    }

    public void OnButton_Popup_Body()
    {
        SOUND.PlaySound("Sound/Effect/UI/click_4");
        UI.SetVisiblePanel<UIPanel_Lobby_Body>(true);
    }

    public void OnButton_Popup_Weapons()
    {
        SOUND.PlaySound("Sound/Effect/UI/click_4");
        UI.SetVisiblePanel<UIPanel_Lobby_Weapon>(true);
    }

    public void OnButton_Popup_Drones()
    {
        SOUND.PlaySound("Sound/Effect/UI/click_4");
        UI.SetVisiblePanel<UIPanel_Lobby_Drone>(true);
    }

    public void OnButton_Popup_Boosters()
    {
        SOUND.PlaySound("Sound/Effect/UI/click_4");
        UI.SetVisiblePanel<UIPanel_Lobby_Booster>(true);
    }

    void Update()
    {
        // At 30 frames a second, deltaTime times 10 is 1/3, so from 30 it goes 20, 13.3, 8.9, and
        // it snaps to 0 within 0.01 so the easing ends.
        if (m_pos_x != 0f)
        {
            m_pos_x = Mathf.Lerp(m_pos_x, 0f, Time.deltaTime * 10f);
            if (Mathf.Abs(m_pos_x) <= 0.01f) m_pos_x = 0f;
            var pos = this.transform.localPosition;
            pos.x = m_pos_x;
            this.transform.localPosition = pos;
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // Stops any easing so the finger takes over from where the group stands; the z of the
            // position is dropped here and written back as 0 by OnDrag.
            m_pressed_pos = this.transform.localPosition;
            m_pos_x = 0f;
        }
        else
        {
            // The test is on the group's own x, not the drag distance: from 0, a drag to -40 calls
            // Next, to 35 calls Prev, and to -20 leaves the group to Update.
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
                m_pos_x = this.transform.localPosition.x;
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Only x follows the finger; y stays where it was at the press.
        m_pressed_pos.x += delta.x;
        this.transform.localPosition = m_pressed_pos;
    }
}
