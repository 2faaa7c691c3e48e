/*
 * Draws one row of the weapon shop list and handles its buy, upgrade and addon buttons. Awake
 * finds every child widget by path once. Bind(info) stores the static weapon data, and Bind()
 * looks up the account's weapon instance and hands it to the icon for dragging. It then takes
 * either the owned branch (grade gauge, upgrade cost, addons) or the unowned branch (buy price or
 * lock). Both branches set m_level, which BindStat then uses to pick the stat row.
 */
using UnityEngine;

public class ListItem_Weapon : MonoBehaviour
{
    INFO.WeaponInfo     m_weapon_info;
    INST.Weapon         m_weapon;
    /// <summary>
    /// Selects the per-level property row for the stats and cost labels; it stays 1 for unowned
    /// weapons, so they preview first-level stats.
    /// </summary>
    int                 m_level;
    UISprite            m_frame;
    UIButton            m_frame_button;
    UISprite            m_sprite_icon;
    UILabel             m_label_name;
    UILabel             m_label_desc;
    UILabel             m_label_stat;
    Transform           m_group_grade;
    UILabel             m_label_grade;
    UISlider            m_gauge_upgrade;
    UILabel             m_label_upgrade_complete;
    UILabel             m_label_buy_price;
    UILabel             m_label_upgrade_price;
    GameObject          m_button_buy;
    GameObject          m_button_upgrade;
    GameObject          m_group_locked;
    Transform           m_group_addon;
    
    ListItem_Weapon_Icon m_icon;

    // 애드온
    UISprite[]          m_addon_icon = new UISprite[2];
    UISprite[]          m_addon_equipped = new UISprite[2];
    UISprite[]          m_addon_locked = new UISprite[2];

    private void Awake()
    {
        m_frame             = transform.FindChild("Frame").GetComponent< UISprite >();
        m_frame_button      = transform.FindChild("Frame").GetComponent< UIButton >();
        m_label_name        = transform.FindChild("Label_Name").GetComponent< UILabel >();
        m_label_desc        = transform.FindChild("Label_Desc").GetComponent< UILabel >();
        m_sprite_icon       = transform.FindChild("Sprite_Icon").GetComponent< UISprite >();
        m_icon              = m_sprite_icon.transform.GetComponent< ListItem_Weapon_Icon >( );

        Transform group_stat    = transform.FindChild("Group_Stat");
        m_label_stat            = group_stat.FindChild("Label_Value").GetComponent< UILabel >();

        m_group_grade       = transform.FindChild("Group_Grade");
        m_label_grade       = m_group_grade.FindChild("Label_Title").GetComponent< UILabel >( );
        m_gauge_upgrade     = m_group_grade.FindChild("Gauge").GetComponent< UISlider >( );

        Transform group_button   = transform.FindChild("Group_Button");
        m_label_upgrade_complete = group_button.FindChild("Label_MaxLevel").GetComponent<UILabel>();

        m_button_buy        = group_button.FindChild("Button_Buy").gameObject;
        m_label_buy_price   = m_button_buy.transform.FindChild("Label_Cost").GetComponent<UILabel>();

        m_button_upgrade    = group_button.FindChild("Button_Upgrade").gameObject;
        m_label_upgrade_price = m_button_upgrade.transform.FindChild("Label_Cost").GetComponent<UILabel>();

        m_group_locked      = group_button.FindChild("Group_Locked").gameObject;

        // 애드온
        m_group_addon       = transform.FindChild("Group_AddOn");
        m_addon_icon[0] = m_group_addon.FindChild("Button_Addon_1").GetComponent< UISprite >( );
        m_addon_icon[1] = m_group_addon.FindChild("Button_Addon_2").GetComponent< UISprite >();
        m_addon_equipped[0] = m_addon_icon[0].transform.FindChild("Sprite_Active").GetComponent< UISprite >( );
        m_addon_equipped[1] = m_addon_icon[1].transform.FindChild("Sprite_Active").GetComponent< UISprite >();
        m_addon_locked[0] = m_addon_icon[0].transform.FindChild("Sprite_Lock").GetComponent< UISprite >( );
        m_addon_locked[1] = m_addon_icon[1].transform.FindChild("Sprite_Lock").GetComponent< UISprite >();
    }

    /// <summary>
    /// The info is kept so the parameterless Bind can redraw this row later, as OnButton_Buy does
    /// after a purchase.
    /// </summary>
    public void Bind (INFO.WeaponInfo info)
    {
        m_weapon_info       = info;
        Bind();
    }

    public void Bind()
    {
        if (m_weapon_info != null)
        {
            m_sprite_icon.spriteName    = m_weapon_info.sprite_icon_on;

            m_label_name.text           = m_weapon_info.caption;
            m_label_desc.text           = m_weapon_info.desc;

            m_level = 1;

            // Every state-dependent widget is hidden first, so rebinding a reused row never leaves
            // a buy, lock, upgrade or max-level element from a previous weapon; the branch below
            // turns on only what applies.
            m_button_buy.SetActive(false);
            m_group_locked.SetActive( false );
            m_button_upgrade.SetActive(false);
            m_label_upgrade_complete.gameObject.SetActive(false);

            bool    is_owned    = false;
            m_weapon            = ACCOUNT.weapons[ m_weapon_info.key ];
            m_icon.BindWeapon(m_weapon);
            // A weapon counts as owned only when the account holds an instance with a level above
            // zero; a null instance or level 0 takes the not-owned branch.
            if ( m_weapon != null && m_weapon.level > 0 )
            {
                is_owned = true;
            }

            if ( is_owned )
            {
                BindInfo_Have( );
            }
            else
            {
                BindInfo_NoHave( );
            }

            m_group_grade.gameObject.SetActive( is_owned );
            m_group_addon.gameObject.SetActive( is_owned );

            // 공통.. 스탯 바인딩
            BindStat();
        }
    }

    private void BindInfo_Have()
    {
        m_level = m_weapon.level;

        // Owned rows get a blue frame. Copying the colour into the button's defaultColor keeps the
        // button from restoring its old tint when hover or press ends.
        m_frame.color = new Color(0/255f, 107/255f, 231/255f);
        m_frame_button.defaultColor = m_frame.color;

        // 등급, 그에 따른 색상
        m_label_grade.text = "Lv" + m_level;
        // The gauge fills a tenth per level, so level 4 shows 0.4 and level 10 shows a full bar.
        m_gauge_upgrade.value = m_level / 10.0f;

        Color   color_level     = Color.white;

        // Colour bands: levels 1–3 yellow, 4–6 green, 7–9 blue; a level of 10 or more keeps the
        // white default.
        if ( m_level <= 3 )
        {
            color_level = new Color ( 1.0f, 0.9f, 0.0f );
        }
        else if ( m_level <= 6 )
        {
            color_level = new Color( 0.0f, 1.0f, 0.56f );
        }
        else if ( m_level <= 9 )
        {
            color_level = new Color(0.3f, 0.65f, 1.0f);
        }

        m_label_grade.color = color_level;
        m_gauge_upgrade.foregroundWidget.color  = color_level;

        // This is an exact match with MaxUpgrade: at the cap, the max-level label replaces the
        // upgrade button. The upgrade price shown next comes from the current level's property
        // row.
        bool is_max_level   = ( m_level == DEF.EQUIP.MaxUpgrade );
        m_label_upgrade_complete.gameObject.SetActive( is_max_level );
        m_button_upgrade.SetActive( !is_max_level );

        // 업그레이드 비용
        m_label_upgrade_price.text = STRING.ToNumberString(m_weapon_info.GetProperty(m_level).upg_price);

        // 애드온
        for (int i=0; i<DEF.EQUIP.MaxAddon; ++i)
        {
            // The loop runs to DEF.EQUIP.MaxAddon while the addon arrays hold two entries, so that
            // constant must stay at most 2.
            BindAddon( i );
        }
    }

    /// <summary>
    /// Maps the instance's state for one addon slot to a sprite and overlays. HAVE shows the on
    /// sprite with the equipped mark, and LOCK shows the off sprite with the lock mark. Any other
    /// state shows "AddOn_Unknown" with its collider off, so the button cannot be clicked.
    /// </summary>
    private void BindAddon( int index )
    {
        INFO.ADDON_STATE    state   = m_weapon.GetAddonState( index );

        // The collider is re-enabled on every bind because an earlier bind of this row may have
        // switched it off.
        m_addon_icon[index].collider.enabled = true;
        string sprite_name          = "AddOn_Unknown";
        if (state == INFO.ADDON_STATE.HAVE)
        {
            sprite_name = m_weapon_info.addons[index].sprite_name_on;
        }
        else if (state == INFO.ADDON_STATE.LOCK)
        {
            sprite_name = m_weapon_info.addons[index].sprite_name_off;
        }
        else
        {
            m_addon_icon[index].collider.enabled = false;
        }
        m_addon_icon[index].spriteName = sprite_name;
        m_addon_equipped[index].gameObject.SetActive( state == INFO.ADDON_STATE.HAVE );
        m_addon_locked[index].gameObject.SetActive( state == INFO.ADDON_STATE.LOCK );
    }

    private void BindInfo_NoHave()
    {
        m_frame.color = new Color(84/255f, 84/255f, 84/255f);
        m_frame_button.defaultColor = m_frame.color;

        // The weapon can be bought once the account's weapon slot count reaches require_slots; for
        // example, 2 slots against require_slots 3 shows the lock group instead of the buy button.
        bool is_unlocked    = ACCOUNT.weapon_slots.Value >= m_weapon_info.require_slots;

        m_button_buy.SetActive(is_unlocked);
        m_group_locked.SetActive( !is_unlocked );

        if ( is_unlocked )
        {
            // 구매 비용 
            m_label_buy_price.text = STRING.ToNumberString( m_weapon_info.price );
        }
    }

    private void BindStat()
    {
        // Damage, cost and tick come from the property row for m_level, while range is a single
        // value on the weapon info.
        Vector2 dmg         = m_weapon_info.GetProperty( m_level ).dmg;
        float cost          = m_weapon_info.GetProperty( m_level ).cost;
        float tick          = m_weapon_info.GetProperty( m_level ).tick;
        float range         = m_weapon_info.range;

        // Puts one value per line: dmg (10, 15), cost 2, tick 0.5 and range 8 give "10~15", "2",
        // "0.5" and "8" on four lines.
        string stat = string.Format("{0}~{1}\n{2}\n{3}\n{4}", dmg.x, dmg.y, cost, tick, range);
        m_label_stat.text = stat;
    }

    /// <summary>
    /// Acts only while the weapon is unowned (level 0) and reads m_weapon, so it relies on Bind
    /// having found an instance. The balance is checked before the confirm box opens. On YES,
    /// Cell.Base is set to Value minus price and the weapon goes to level 1.
    /// </summary>
    public void OnButton_Buy()
    {
        if ( m_weapon.level == 0 )
        {
            int price = m_weapon_info.price;
            if ( ACCOUNT.Cell.Value >= price )
            {
                string msg_format = TEXT.Message["CONFIRM_BUY"];
                var msg = string.Format(msg_format, m_weapon_info.caption);

                UI.MessageBox_ConfirmBuy( msg, price, delegate ( MESSAGEBOX_RESULT result )
                {
                    if (result == MESSAGEBOX_RESULT.YES)
                    {
                        ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - price;
                        m_weapon.level = 1;
                        
                        // Rebinding switches this row to the owned layout before the panel is
                        // invalidated.
                        Bind();
                        UI.GetPanel< UIPanel_Lobby_Weapon >().Invalidate( );

                        PLAYER.OnUpgrade( );

                        MANAGER.Analytics_Event("Lobby", "Weapon_Buy", m_weapon_info.key);
                    }
                });
            }
            else
            {
                UI.MessageBox("ERROR_NOT_ENOUGHCELL", null);
            }
        }
    }

    /// <summary>
    /// Works only below MaxUpgrade. The charged cost is the instance's Property.upg_price, and the
    /// confirm text compares damage at m_level with damage at m_level + 1, for example "10~15"
    /// against "12~18".
    /// </summary>
    public void OnButton_Upgrade()
    {
        if (m_weapon.level < DEF.EQUIP.MaxUpgrade)
        {
            int cost = m_weapon.Property.upg_price;
            if (ACCOUNT.Cell.Value < cost)
            {
                UI.MessageBox("ERROR_NOT_ENOUGHCELL", null);
            }
            else
            {
                Vector2 current_dmg     = m_weapon_info.GetProperty( m_level ).dmg;
                Vector2 next_dmg        = m_weapon_info.GetProperty(m_level + 1).dmg;

                var current     = string.Empty + current_dmg.x + "~" + current_dmg.y;
                var next        = string.Empty + next_dmg.x + "~" + next_dmg.y;

                var msg_format = TEXT.Message["CONFIRM_UPGRADEWEAPON"];
                var msg = string.Format(msg_format, m_weapon.Info.caption, current, next);

                UI.MessageBox_ConfirmBuy(msg, cost, delegate(MESSAGEBOX_RESULT result)
                {
                    if (result == MESSAGEBOX_RESULT.YES)
                    {
                        // Unlike the buy path, this row is not rebound here; only the panel's
                        // Invalidate follows the level increment.
                        ACCOUNT.Cell.Base = ACCOUNT.Cell.Value - cost;
                        m_weapon.level++;

                        UI.GetPanel<UIPanel_Lobby_Weapon>().Invalidate();

                        PLAYER.OnUpgrade();

                        // The label joins the weapon key and the new level into one string, so
                        // level 4 appends "4" to the key.
                        MANAGER.Analytics_Event("Lobby", "Weapon_Upgrade", m_weapon_info.key + m_weapon.level);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Both addon buttons open the same detail panel and differ only in the addon index passed with
    /// the weapon instance: 0 here, 1 for the second button.
    /// </summary>
    public void OnButton_Addon_1()
    {
        SOUND.PlaySound("Sound/Effect/UI/click_4", 0.75f);
        var panel   = UI.SetVisiblePanel< Panel_Detail_AddOn >( true );
        panel.BindInfo( m_weapon, 0 );
    }

    public void OnButton_Addon_2()
    {
        SOUND.PlaySound("Sound/Effect/UI/click_4", 0.75f);
        var panel = UI.SetVisiblePanel< Panel_Detail_AddOn >(true);
        panel.BindInfo(m_weapon, 1);
    }
}
