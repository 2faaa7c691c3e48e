/*
 * Shows one add-on of a weapon and lets the player buy it with cells. BindInfo stores the weapon
 * and slot index and calls Bind, which reads that add-on's info and state and switches the icon,
 * texts and groups to match; OnInvalidate reruns Bind. OnButton_Buy checks the balance and opens a
 * confirmation dialog. On Yes it pays, marks the slot owned, and refreshes this panel, the weapon
 * panel and the main lobby.
 */
using UnityEngine;

public class Panel_Detail_AddOn : IPanel
{
    // params.
    private INST.Weapon m_weapon;
    private int m_addon_index;

    // fields.
    private INFO.WeaponAddon m_addon_info;
    private INFO.ADDON_STATE m_addon_state;

    // bind.
    private UISprite m_sprite_icon;
    private UILabel m_label_name;
    private UILabel m_label_desc;

    private GameObject m_group_locked;
    private GameObject m_group_known;
    private GameObject m_group_have;
    private GameObject m_group_buy;
    private UILabel m_label_price;

    private bool m_is_bind_ui;

    // Use this for initialization
    protected override void OnStart()
    {
        UI.AddPanel(this);
        BindUI();
    }

    void BindUI()
    {
        if (m_is_bind_ui == false)
        {
            m_is_bind_ui = true;
            var group = this.transform.FindChild("_Group");

            m_sprite_icon = group.FindChild("Sprite_Icon").GetComponent<UISprite>();
            m_label_name = group.FindChild("Label_Name").GetComponent<UILabel>();

            m_group_known = group.FindChild("Group_Known").gameObject;
            m_group_locked = group.FindChild("Group_Locked").gameObject;

            m_label_desc = m_group_known.transform.FindChild("Label_Desc").GetComponent<UILabel>();
            m_group_have = m_group_known.transform.FindChild("Label_Have").gameObject;
            m_group_buy = m_group_known.transform.FindChild("Button_Buy").gameObject;
            m_label_price = m_group_buy.transform.FindChild("Label_Price").GetComponent<UILabel>();
        }
    }

    public void BindInfo(INST.Weapon weapon, int addon_index)
    {
        MANAGER.Analytics_View("Lobby_Addon_Detail");

        m_weapon = weapon;
        m_addon_index = addon_index;

        Bind();
    }

    void Bind()
    {
        // Until BindInfo has supplied a weapon there is nothing to show, so an Invalidate on a
        // fresh panel does nothing.
        if (m_weapon == null) return;

        BindUI();

        m_addon_info = m_weapon.Info.addons[m_addon_index];
        m_addon_state = m_weapon.GetAddonState(m_addon_index);

        // Group_Known holds the description, the buy button and the owned label, so an UNKNOWN
        // add-on shows only the placeholder icon and name. Group_Locked is shown only for LOCK.
        m_group_known.SetActive(m_addon_state != INFO.ADDON_STATE.UNKNOWN);
        m_group_locked.SetActive(m_addon_state == INFO.ADDON_STATE.LOCK);

        if (m_addon_state == INFO.ADDON_STATE.UNKNOWN)
        {
            m_sprite_icon.spriteName = "AddOn_Unknown";
            m_label_name.text = "Unknown";
        }
        else
        {
            m_sprite_icon.spriteName = m_addon_info.sprite_name_off;
            // The off sprite is the default, and only HAVE switches the icon to the on sprite.
            if (m_addon_state == INFO.ADDON_STATE.HAVE) m_sprite_icon.spriteName = m_addon_info.sprite_name_on;

            m_label_name.text = m_addon_info.caption;
            m_label_desc.text = m_addon_info.desc;

            if (m_addon_state == INFO.ADDON_STATE.LOCK)
            {
                m_group_buy.SetActive(true);
                m_group_have.SetActive(false);
                m_label_price.text = STRING.ToNumberString(m_addon_info.price);
            }
            else if (m_addon_state == INFO.ADDON_STATE.HAVE)
            {
                m_group_buy.SetActive(false);
                m_group_have.SetActive(true);
            }
        }
    }

    protected override void OnInvalidate()
    {
        Bind();
    }

    public void OnButton_Buy()
    {
        var price = m_addon_info.price;

        // Affordability is checked when the button is pressed, and the callback below charges the
        // price captured here.
        if (ACCOUNT.Cell.Value >= price)
        {
            // is enough cell to install.
            var message = string.Format(TEXT.Message["CONFIRM_INSTALL"], m_addon_info.caption);
            UI.MessageBox_ConfirmBuy(message, price, (MESSAGEBOX_RESULT result) =>
            {
                if (result == MESSAGEBOX_RESULT.YES)
                {
                    // Cell.
                    ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - price;

                    // Have.
                    m_weapon.addons[m_addon_index] = 1;

                    // Rebinding this panel makes it reflect the slot's new state. The weapon panel
                    // and the main lobby are refreshed so their cell totals and weapon views
                    // match.
                    this.Invalidate();
                    UI.GetPanel<UIPanel_Lobby_Weapon>().Invalidate();
                    UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();

                    PLAYER.OnAddOn();
                    MANAGER.Analytics_Event("Lobby", "Weapon_Addon", m_weapon.Info.key + "_" + m_addon_info.key);
                }
            }
            );
        }
        else
        {
            // is not enough cell to install.
            UI.MessageBox("ERROR_NOT_ENOUGHCELL", null);
        }
    }
}
