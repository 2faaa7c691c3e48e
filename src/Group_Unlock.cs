/*
 * Shows which feature a mission unlocks. Awake finds the label and five icon children by name, and
 * BindMissionInfo sets the label from the localized word table and shows only the icon that
 * matches the mission's unlock_type.
 */
using UnityEngine;

public class Group_Unlock : MonoBehaviour
{
    UILabel m_label_unlock;

    // Icon
    GameObject  m_sprite_overpower;
    GameObject  m_sprite_critical;
    GameObject  m_sprite_boosterslot;
    GameObject  m_sprite_weaponslot;
    GameObject  m_sprite_droneslot;

    void Awake()
    {
        BindUI();
    }

    // Use this for initialization
    void Start()
    {
    }

    void BindUI ()
    {
        m_label_unlock = transform.FindChild("Label_Unlock").GetComponent< UILabel >( );

        m_sprite_overpower = transform.FindChild("Sprite_Icon_OverPower").gameObject;
        m_sprite_critical = transform.FindChild("Sprite_Icon_Critical").gameObject;
        m_sprite_boosterslot = transform.FindChild("Sprite_Icon_BoosterSlot").gameObject;
        m_sprite_weaponslot = transform.FindChild("Sprite_Icon_WeaponSlot").gameObject;
        m_sprite_droneslot = transform.FindChild("Sprite_Icon_DroneSlot").gameObject;
    }

    /// <summary>
    /// A null info leaves the label and icons as they were last bound. If unlock_type matches none
    /// of the five strings, every icon is hidden while the label still shows the looked-up word.
    /// </summary>
    public void BindMissionInfo(INFO.MissionInfo info )
    {
        if (info != null)
        {
            m_label_unlock.text = TEXT.Word[ info.unlock_type ];
            m_sprite_overpower.SetActive( info.unlock_type == "OverPower");
            m_sprite_critical.SetActive(info.unlock_type == "Critical");
            m_sprite_boosterslot.SetActive(info.unlock_type == "BoosterSlot");
            m_sprite_weaponslot.SetActive(info.unlock_type == "WeaponSlot");
            m_sprite_droneslot.SetActive(info.unlock_type == "DroneSlot");
        }
    }
}
