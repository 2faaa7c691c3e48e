using UnityEngine;

/// <summary>
/// Equipment page of the lobby: upgrade gauges, weapon, drone and booster slots, and horizontal
/// swipe to change pages. Child paths in BindUI must match the prefab hierarchy.
/// </summary>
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

    private float m_pos_x = 0f;
    private Vector2 m_pressed_pos = Vector2.zero;
    private float m_drag_sensetivity = 30f;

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
        var group_body = this.transform.FindChild("Group_Body");

        // Each upgrade level maps to a tenth of the gauge, so level 10 or higher shows full and
        // level 3 shows 0.3.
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

    /// <summary>
    /// Redraws gauges and rebinds every slot from account data; BindUI must already have run in
    /// Awake.
    /// </summary>
    public void OnInvalidate()
    {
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

    /// <summary>
    /// Springs the page back to x = 0 after a drag too short to change pages. Lerp with factor
    /// deltaTime*10 removes roughly a sixth of the offset per frame at 60 fps.
    /// </summary>
    void Update()
    {
        if (m_pos_x != 0f)
        {
            m_pos_x = Mathf.Lerp(m_pos_x, 0f, Time.deltaTime * 10f);
            // Snaps to zero once within 0.01 so the lerp ends instead of approaching zero forever
            // and moving the transform every frame.
            if (Mathf.Abs(m_pos_x) <= 0.01f) m_pos_x = 0f;
            var pos = this.transform.localPosition;
            pos.x = m_pos_x;
            this.transform.localPosition = pos;
        }
    }

    /// <summary>
    /// On release, the accumulated drag offset picks the page: left past 30 goes next, right past
    /// 30 goes previous, otherwise it springs back.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // Starts the drag from the current position, so a press during a spring-back continues
            // from where the page is.
            m_pressed_pos = this.transform.localPosition;
            // Stops the spring-back so it does not fight the drag.
            m_pos_x = 0f;
        }
        else
        {
            if (m_pressed_pos.x < -m_drag_sensetivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Next();
            }
            else if (m_pressed_pos.x > m_drag_sensetivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Prev();
            }
            else
            {
                // Seeds the spring-back with the released offset; Update then eases it to zero.
                m_pos_x = this.transform.localPosition.x;
            }
        }
    }

    /// <summary>
    /// m_pressed_pos holds the running drag offset, and only x changes, so the page moves
    /// horizontally only.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        m_pressed_pos.x += delta.x;
        this.transform.localPosition = m_pressed_pos;
    }
}

/// <summary>
/// Menu page of the lobby; it has nothing to bind and shares the same swipe and spring-back
/// handling as the equipment page.
/// </summary>
public class Lobby_Group_Menu : MonoBehaviour
{
    private float m_pos_x = 0f;
    private Vector2 m_pressed_pos = Vector2.zero;
    private float m_drag_sensetivity = 30f;

    void Awake()
    {
        BindUI();
    }

    void Start()
    {
    }

    void BindUI()
    {

    }

    void Update()
    {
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
            m_pressed_pos = this.transform.localPosition;
            m_pos_x = 0f;
        }
        else
        {
            if (m_pressed_pos.x < -m_drag_sensetivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Next();
            }
            else if (m_pressed_pos.x > m_drag_sensetivity)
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
        m_pressed_pos.x += delta.x;
        this.transform.localPosition = m_pressed_pos;
    }
}

/// <summary>
/// Mission page of the lobby: objective score and reward cells for the current mission, or the
/// all-clear view once no mission remains.
/// </summary>
public class Lobby_Group_Mission : MonoBehaviour
{
    // bd.
    private GameObject m_group_allclear;
    private Transform m_group_objective;
    private UILabel m_label_objective;

    private Transform m_group_reward;
    private Transform m_group_cells;
    private UILabel m_label_reward_cell;
    private Group_Unlock m_group_unlock;

    private float m_pos_x = 0f;
    private Vector2 m_pressed_pos = Vector2.zero;
    private float m_drag_sensetivity = 30f;

    void Awake()
    {
        BindUI();
    }

    void Start()
    {
    }

    /// <summary>
    /// Group_Unlock sits inside Group_Reward, so hiding the reward group also hides the unlock
    /// display.
    /// </summary>
    void BindUI()
    {
        var group_allclear = this.transform.FindChild("Group_AllClear");
        m_group_allclear = group_allclear.gameObject;

        m_group_objective = this.transform.FindChild("Group_Objective");
        m_label_objective = m_group_objective.FindChild("Label_Objective_Value").GetComponent<UILabel>();

        m_group_reward = this.transform.FindChild("Group_Reward");
        m_group_cells = m_group_reward.FindChild("Group_Cell");
        m_label_reward_cell = m_group_cells.FindChild("Label_Cells").GetComponent<UILabel>();

        m_group_unlock = m_group_reward.FindChild("Group_Unlock").GetComponent<Group_Unlock>();
    }

    /// <summary>
    /// A null current mission means every mission is cleared and only the all-clear group is shown.
    /// </summary>
    public void OnInvalidate()
    {
        if (PLAYER.CurrentMission != null)
        {
            // bind normal mission.
            var info = PLAYER.CurrentMission;

            m_group_allclear.SetActive(false);

            m_group_objective.gameObject.SetActive(true);
            m_group_reward.gameObject.SetActive(true);

            m_label_objective.text = STRING.ToNumberString(info.require_score.Value);
            m_label_reward_cell.text = STRING.ToNumberString(info.reward_cells.Value);

            // Without an unlock the cell reward is centred; with one it moves 133 units left to
            // make room for the unlock display beside it.
            if (info.unlock_type == null || info.unlock_type == string.Empty)
            {
                m_group_cells.localPosition = Vector3.zero;
                m_group_unlock.gameObject.SetActive(false);
            }
            else
            {
                m_group_cells.localPosition = new Vector3(-133f, 0f, 0f);
                m_group_unlock.gameObject.SetActive(true);
                m_group_unlock.BindMissionInfo(PLAYER.CurrentMission);
            }
        }
        else
        {
            // bind all cleared.
            m_group_allclear.SetActive(true);

            m_group_objective.gameObject.SetActive(false);
            m_group_reward.gameObject.SetActive(false);
        }
    }

    public void OnButton_PopupMission()
    {
    }

    void Update()
    {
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
            m_pressed_pos = this.transform.localPosition;
            m_pos_x = 0f;
        }
        else
        {
            if (m_pressed_pos.x < -m_drag_sensetivity)
            {
                UI.GetPanel<UIPanel_Lobby_Main>().OnButton_Move_Next();
            }
            else if (m_pressed_pos.x > m_drag_sensetivity)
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
        m_pressed_pos.x += delta.x;
        this.transform.localPosition = m_pressed_pos;
    }
}

/// <summary>
/// Online-service page of the lobby: login button while disconnected, player name, portrait and
/// leaderboard while connected.
/// </summary>
public class Lobby_Group_Service : MonoBehaviour
{
    // bd.
    private UISprite m_button_login;
    private GameObject m_button_leaderboard_on;

    private GameObject m_group_connected;
    private UILabel m_label_player_name;
    private UITexture m_texture_player_portrait;

    void Awake()
    {
        BindUI();
    }

    void BindUI()
    {
        m_group_connected = this.transform.FindChild("Group_Connected").gameObject;
        m_label_player_name = m_group_connected.transform.FindChild("Label_Name").GetComponent<UILabel>();
        m_texture_player_portrait = m_group_connected.transform.FindChild("Texture_Portrait").GetComponent<UITexture>();


        m_button_leaderboard_on = m_group_connected.transform.FindChild("Button_LeaderBoard").FindChild("Sprite_On").gameObject;
        m_button_login = this.transform.FindChild("Button_GooglePlay").GetComponent<UISprite>();
    }

    public void OnInvalidate()
    {
        var isConnected = GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED;

        m_button_login.gameObject.SetActive(!isConnected);
        
        m_button_leaderboard_on.SetActive(isConnected);
        // Hidden first so the connected group only appears when player data has arrived; it can be
        // connected while the player is still null.
        m_group_connected.SetActive(false);

        if (isConnected)
        {
            if (SA_Singleton<GooglePlayManager>.instance.player != null)
            {
                m_group_connected.SetActive(true);
                string player = SA_Singleton<GooglePlayManager>.instance.player.name;
                m_label_player_name.text = player;

                Texture2D icon = SA_Singleton<GooglePlayManager>.instance.player.icon;
                // Without an icon the portrait keeps whatever texture it already had.
                if (icon != null)
                {
                    m_texture_player_portrait.mainTexture = icon;
                }
            }
        }
    }

    public void OnButton_GooglePlayGameService_Connect()
    {
        MANAGER.PlayService_Connect();
    }

    public void OnButton_GooglePlayGameService_ShowLeaderBoard()
    {
        MANAGER.Analytics_View("Lobby_LeaderBoard");
        MANAGER.ShowLeaderBoard();
    }

    public void OnButton_GooglePlayGameService_ShowAchieve()
    {
        MANAGER.Analytics_View("Lobby_Achieve");
        MANAGER.ShowAchieve();
    }
}
