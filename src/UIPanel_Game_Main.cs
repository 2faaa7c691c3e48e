/*
 * In-game HUD panel that looks up its widgets by child name once, then refreshes them every frame
 * from the global PLAYER, PLAY, STAGE and ACCOUNT state. OnStart registers the panel, starts a
 * fade, binds the widgets and shows the panel. OnUpdate fades out the black cover, may open the
 * play guide, and runs the per-frame processors for crash flash, gauges, score, overpower, low
 * battery, messages, casting bars, distance and the current weapon slot. Game events arrive
 * through public methods that set timers or toggle groups, which those update steps then animate.
 */
using UnityEngine;

public class UIPanel_Game_Main : IPanel
{
	UISprite m_sprite_battery_overlay;
    UISprite m_sprite_battery_overlay_reserved;
	UILabel m_label_battery;
    UILabel m_label_battery_low;

    UILabel m_label_energy_recharging;
	UISprite m_sprite_energy_overlay;
    UISprite m_sprite_energy_overlay_red;
	UILabel m_label_energy;

	UISprite m_sprite_fading;
	UISprite m_sprite_warning;
    UISprite m_sprite_crash;

    UILabel m_label_message;

    GameObject m_group_danger;
    UILabel m_label_score;
    UILabel m_label_cell;

	Transform m_group_power;
	UISprite m_gauge_power;
	UILabel m_label_power;

    UI_Button_Power_Ready m_button_overpower;

	/// <summary>
	/// Three weapon slot buttons; OnUpdate indexes this array with PLAYER.current_weapon_index, so
	/// that index must stay in 0..2.
	/// </summary>
	UI_Button_Slot_Weapon[] m_weapon_slots = new UI_Button_Slot_Weapon[3];

    UISlider m_slider_casting;
    UILabel m_label_casting;

    UISlider m_slider_reloading;
    UILabel m_label_reloading;

    UI_Button_Move m_button_move;
	UISprite m_button_attack_icon;

	GameObject m_group_distance;
	UISlider m_slider_distance;

	UISprite m_gauge_mistake;
	UILabel m_label_mistake;
	
	Transform m_group_left;
    Transform m_group_right;

	Transform m_group_event;
	Transform m_group_event_beginstage;

	/// <summary>
	/// BindUI fills only indices 0 and 1 of these arrays.
	/// </summary>
	Transform[] m_booster_frame = new Transform[4];
	UISprite[] m_booster_icon = new UISprite[4];


	/// <summary>
	/// Seconds since updates began; CheckIntro opens the guide once this passes 6.
	/// </summary>
	float m_elapsed_time;
	bool m_is_intro = false;

    /// <summary>
    /// Latch that lets the one-shot pinch sound play once per low-battery episode; StopPinch clears
    /// it.
    /// </summary>
    bool m_is_play_sound_pinch = false;
    float m_elapsed_pinch_time;

    /// <summary>
    /// These defaults are overwritten in BindUI with the laid-out positions, which OnFadeOut slides
    /// from.
    /// </summary>
    Vector3 m_left_group_pos = new Vector3(-320, 0, 0);
    Vector3 m_right_group_pos = new Vector3(320, 0, 0);

    AudioSource m_sound_pinch;

	/// <summary>
	/// Because this starts at 4, the first four seconds run a countdown that ends by disabling and
	/// clearing the message label, even if Message is never called.
	/// </summary>
	float m_left_message_time = 4.0f;
    float m_message_duration = 4.0f;
    /// <summary>
    /// Seconds left of the crash flash; OnCrash sets it to 1 and BindCrash runs it down to 0.
    /// </summary>
    float m_left_crash_time = 0;

    bool m_is_energy_recharging = false;

	protected override void OnStart()
	{
		UI.AddPanel(this);
        
		EnableFade(1.0f, 1.0f);

        BindUI();

        SetVisible(true, false);
	}
	
	/// <summary>
	/// Every widget is found by a fixed child name; a renamed child makes FindChild return null and
	/// the following GetComponent throw. This must run before the first OnUpdate, since each
	/// processor dereferences these fields.
	/// </summary>
	void BindUI()
	{
		Transform screen = transform.FindChild("Group_Screen");
		m_sprite_fading = screen.FindChild("Frame_Fading").GetComponent<UISprite>();
		m_sprite_warning = screen.FindChild("Frame_Warning").GetComponent<UISprite>();
        m_sprite_crash = screen.FindChild("Frame_Crash").GetComponent<UISprite>();
        m_sprite_crash.gameObject.SetActive(false);
        m_group_danger = screen.FindChild("Group_Danger").gameObject;
        m_group_danger.gameObject.SetActive(false);

		// The cover starts fully opaque; OnUpdate lowers its alpha by 0.5 per second.
		m_sprite_fading.alpha = 1.0f;

		m_group_event = transform.FindChild("Group_Event");
		m_group_event_beginstage = m_group_event.FindChild("Group_BeginStage");

		m_group_left = transform.FindChild("Group_Left");
        m_group_right = transform.FindChild("Group_Right");
        // Captures the laid-out positions so OnFadeOut slides the groups out from where they were
        // placed.
        m_left_group_pos = m_group_left.localPosition;
        m_right_group_pos = m_group_right.localPosition;

		Transform playinfo_score = m_group_left.FindChild("Group_Score");
		m_label_score = playinfo_score.FindChild("Label_Value").GetComponent<UILabel>();

		Transform playinfo_battery = m_group_left.FindChild("Gauge_Battery");
        m_sprite_battery_overlay = playinfo_battery.FindChild("Overlay").GetComponent<UISprite>();
        m_sprite_battery_overlay_reserved = playinfo_battery.FindChild("Overlay_Reserved").GetComponent<UISprite>();


        m_label_battery = playinfo_battery.FindChild("Label").GetComponent<UILabel>();
        m_label_battery_low = playinfo_battery.FindChild("Label_BatteryLow").GetComponent<UILabel>();

		Transform playinfo_mistake = m_group_left.FindChild("Group_Mistake");
		m_label_mistake = playinfo_mistake.FindChild("Label_Value").GetComponent<UILabel>();
		m_gauge_mistake = playinfo_mistake.FindChild("Gauge").GetComponent<UISprite>();

        m_booster_frame[1] = m_group_left.FindChild("Button_Booster_Slot_2");
        m_booster_icon[1] = m_booster_frame[1].FindChild("Sprite_Icon").GetComponent<UISprite>();

        Transform playinfo_cell = m_group_right.FindChild("Group_Cell");
        m_label_cell = playinfo_cell.FindChild("Label_Value").GetComponent<UILabel>();

        Transform playinfo_energy = m_group_right.FindChild("Gauge_Energy");
        m_sprite_energy_overlay = playinfo_energy.FindChild("Overlay").GetComponent<UISprite>();
        m_sprite_energy_overlay_red = playinfo_energy.FindChild("Overlay_Red").GetComponent<UISprite>();
        m_sprite_energy_overlay_red.gameObject.SetActive(false);
        m_label_energy_recharging = playinfo_energy.FindChild("Label_Recharging").GetComponent<UILabel>();
        m_label_energy_recharging.gameObject.SetActive(false);

        m_label_energy = playinfo_energy.FindChild("Label").GetComponent<UILabel>();

		// Overpower widgets exist only when overpower_level is 0 or higher; ProcessPower applies
		// the same test each frame.
		bool is_exist_power = (ACCOUNT.overpower_level.Value >= 0);

		m_group_power = m_group_right.FindChild("Group_OverPower");
		m_gauge_power = m_group_power.FindChild("Gauge_Power").GetComponent<UISprite>();
		m_label_power = m_group_power.FindChild("Label_Value").GetComponent<UILabel>();
		m_group_power.gameObject.SetActive(is_exist_power);

		m_button_overpower = m_group_right.FindChild("Button_OverPower").GetComponent<UI_Button_Power_Ready>();
		m_button_overpower.gameObject.SetActive(is_exist_power);


		m_booster_frame[0] = m_group_right.FindChild("Button_Booster_Slot_1");
		m_booster_icon[0] = m_booster_frame[0].FindChild("Sprite_Icon").GetComponent<UISprite>();
        	
		Transform group_status = transform.FindChild("Group_Status");
		
		Transform playinfo_distance = group_status.FindChild("Group_Distance");
        m_slider_distance = playinfo_distance.FindChild("Gauge_Distance").GetComponent<UISlider>();

		Transform group_buttons = transform.FindChild("Group_Input");
		m_slider_casting = group_buttons.FindChild("Gauge_Casting").GetComponent<UISlider>();
        m_label_casting = m_slider_casting.transform.FindChild("Label_Title").GetComponent<UILabel>();
		m_slider_casting.gameObject.SetActive(false);
        m_slider_reloading = group_buttons.FindChild("Gauge_Reloading").GetComponent<UISlider>();
        m_label_reloading = m_slider_reloading.transform.FindChild("Label_Title").GetComponent<UILabel>();
        m_slider_reloading.gameObject.SetActive(false);

		m_button_move = group_buttons.FindChild("Button_Move").GetComponent<UI_Button_Move>();
		m_button_attack_icon
			= group_buttons.FindChild("Button_Attack").FindChild("Thumb").FindChild("Sprite_Icon").GetComponent<UISprite>();

        m_weapon_slots[0] = group_buttons.FindChild("Button_Weapon_Slot_1").GetComponent< UI_Button_Slot_Weapon>();
        m_weapon_slots[1] = group_buttons.FindChild("Button_Weapon_Slot_2").GetComponent<UI_Button_Slot_Weapon>();
        m_weapon_slots[2] = group_buttons.FindChild("Button_Weapon_Slot_3").GetComponent<UI_Button_Slot_Weapon>();

		Transform group_message = group_status.FindChild("Group_Message");
        m_label_message = group_message.FindChild("Label_Message").GetComponent<UILabel>();
		m_label_message.enabled = false;
	}

	/// <summary>
	/// Selects the first non-null entry in PLAYER.weapons; if every entry is null, nothing is
	/// selected and the current index is left as it was.
	/// </summary>
	protected override void OnInvalidate()
	{
		for (int i = 0; i < PLAYER.weapons.Length; ++i)
		{
			if (PLAYER.weapons[i] == null) continue;

			OnSelectWeapon(i);
			break;
		}
	}

	protected override void OnUpdate()
	{
		float delta = Time.deltaTime;

		m_elapsed_time += delta;

		// FADEIN
		if (m_sprite_fading.alpha > 0.0f)
		{
			// Starting from 1.0 at 0.5 per second, the cover clears after 2 seconds; Max keeps
			// alpha from going below 0.
			m_sprite_fading.alpha = Mathf.Max(0.0f, m_sprite_fading.alpha - 0.5f * delta);
		}

		CheckIntro();

        ProcessPlayInfo(delta);

		ProcessMessage(delta);

		ProcessCastShot(delta);

        ProcessDistance();

        // Only the slot of the current weapon is processed each frame.
        m_weapon_slots[PLAYER.current_weapon_index].Process(delta);

		ProcessEvent(delta);
	}

    /// <summary>
    /// Opens the play guide once, after more than 6 seconds, only while ACCOUNT.BreakCount is 0;
    /// m_is_intro stops it reopening.
    /// </summary>
    void CheckIntro()
    {
        if (ACCOUNT.BreakCount.Value == 0)
        {
            if (!m_is_intro)
            {
                if (m_elapsed_time > 6.0f)
                {
                    m_is_intro = true;

                    UI.SetVisiblePanel<Panel_Guide_Play>(true);
                }
            }
        }
    }
    void ProcessPlayInfo(float deltaTime)
    {
        BindCrash(deltaTime);
        BindGauge(deltaTime);
        BindScore(deltaTime);
        ProcessPower(deltaTime);
        CheckPinch(deltaTime);
    }
	/// <summary>
	/// Battery shows current and reserved fills separately while the label shows the total, e.g.
	/// total 0.456 gives (int)45.6 = 45 and "45%".
	/// </summary>
	void BindGauge(float deltaTime)
	{
		float battery_ratio = PLAYER.BatteryRatio;
        float battery_reserved_ratio = PLAYER.ReservedBatteryRatio;
        float battery_total = PLAYER.TotalBatteryRatio;
        
		m_sprite_battery_overlay.fillAmount = battery_ratio;
		m_sprite_battery_overlay_reserved.fillAmount = battery_reserved_ratio;

		// The shared builder is reset before each use and copied out by ToString before being
		// reused for the energy label.
		STRING.Builder.Length = 0;
		STRING.Builder.AppendFormat("{0}%", (int)(battery_total * 100.0f));
		m_label_battery.text = STRING.Builder.ToString();

        
		float energy_ratio = PLAYER.EnergyRatio;
		m_sprite_energy_overlay.fillAmount = energy_ratio;
        m_sprite_energy_overlay_red.gameObject.SetActive(PLAYER.IsActive_OverPower);
        // During overpower the red overlay shows and the normal fill is forced full, while the
        // label below still shows the real energy ratio.
        if (PLAYER.IsActive_OverPower)
        {
            m_sprite_energy_overlay.fillAmount = 1.0f;
        }
        
		STRING.Builder.Length = 0;
		STRING.Builder.AppendFormat("{0}%", (int)(energy_ratio * 100.0f));
		m_label_energy.text = STRING.Builder.ToString();
	}

	/// <summary>
	/// The button's own Process can change its active state; the gauge group is shown only while
	/// the button is inactive, so the two never show together. A charge ratio of 0.73 gives "73%".
	/// </summary>
	void ProcessPower(float deltaTime)
	{
		if (ACCOUNT.overpower_level.Value >= 0)
		{
            m_button_overpower.Process(deltaTime);
			bool is_ready = m_button_overpower.gameObject.activeSelf;
            m_group_power.gameObject.SetActive(!is_ready);

			float ratio = PLAYER.overpower_charge_ratio;

			string strPower = string.Empty + (int)(ratio * 100.0f) + "%";

			m_gauge_power.fillAmount = ratio;
			m_label_power.text = strPower;
		}
	}

	void CheckPinch(float deltaTime)
	{
		float ratio = PLAYER.TotalBatteryRatio;
        // Pinch means total battery above 0 and at most pinch_ratio; an empty battery at exactly 0
        // is not a pinch.
        bool is_pinch = (ratio > 0) && (ratio <= DEF.BALANCE.pinch_ratio);

        m_sprite_warning.gameObject.SetActive(is_pinch);
        m_label_battery_low.gameObject.SetActive(is_pinch);

        if (is_pinch && m_is_play_sound_pinch == false)
        {
            m_is_play_sound_pinch = true;

           SOUND.PlaySound("Sound/Effect/Play/sound_on_pinch");

            // The loop starts only when none is held, so repeated pinch episodes do not stack
            // loops; it is kept so StopPinch can stop it.
            if (m_sound_pinch == null)
            {
                m_sound_pinch = SOUND.PlaySound("Sound/Effect/Play/sound_on_pinch_loop", 0.25f, true);
            }
        }

        if (is_pinch)
        {
            m_elapsed_pinch_time += deltaTime;

            // Pulses once per second between 0 and 1: at 0.25 s the value is 1 (warning opaque,
            // bar fully red), at 0.75 s it is 0.
            float value = Mathf.Sin(m_elapsed_pinch_time * Mathf.PI * 2) * 0.5f + 0.5f;


            m_sprite_warning.alpha = value;
            m_sprite_battery_overlay.color = Color.Lerp(Color.white, Color.red, value);
        }
        else
        {
			m_elapsed_pinch_time = 0.0f;
            
			m_sprite_battery_overlay.color = Color.white;

            // Runs every non-pinch frame; with nothing playing it only clears the latch.
            StopPinch();
        }
    }

    /// <summary>
    /// Both end hooks silence the loop, since CheckPinch stops running once the HUD is no longer
    /// updated.
    /// </summary>
    public void OnEndScene()
    {
        StopPinch();
    }

    public void OnEndPlay()
    {
        StopPinch();
    }

    void StopPinch()
    {
        m_is_play_sound_pinch = false;
        if (m_sound_pinch != null)
        {
            m_sound_pinch.Stop();
            m_sound_pinch = null;
        }
    }

    /// <summary>
    /// Restarts a full one-second flash, even when one is already fading.
    /// </summary>
    public void OnCrash()
    {
        m_left_crash_time = 1.0f;
        m_sprite_crash.gameObject.SetActive(true);
    }

    void BindCrash(float deltaTime)
    {
        if (m_left_crash_time > 0)
        {
            m_left_crash_time = Mathf.Max(0, m_left_crash_time - deltaTime);

            // Alpha equals seconds left over one second, e.g. 0.4 s left gives alpha 0.4; at 0 the
            // sprite is hidden.
            float ratio = Mathf.Clamp01(m_left_crash_time / 1.0f);
            m_sprite_crash.alpha = ratio;
            if (ratio <= 0)
            {
                m_sprite_crash.gameObject.SetActive(false);
            }
        }
    }

	void BindScore(float deltaTime)
	{
		// Score and cell labels include their bonuses.
		m_label_score.text = STRING.ToNumberString(PLAY.Score.Value + PLAY.score_bonus);
        m_label_cell.text = STRING.ToNumberString(PLAY.Cell.Value + PLAY.cell_bonus);

        // Mistake
		m_label_mistake.text = string.Empty + PLAY.Mistakes.Value;
        if (STAGE.CurrentStageInfo != null)
        {
            // The mistake gauge drains as mistakes approach miss_rank_b, e.g. 3 of 10 gives 0.7
            // and 10 or more gives 0; it is skipped when no stage info exists.
            m_gauge_mistake.fillAmount = 1.0f - Mathf.Clamp01((float)PLAY.Mistakes.Value / (float)STAGE.CurrentStageInfo.miss_rank_b);
        }
	}

	public void MoveX(float direction)
	{
		m_button_move.PressMoveButton(direction);
	}

	/// <summary>
	/// Ignores indices past the weapons array; otherwise updates the global index, the player
	/// object, the attack icon and all three slot buttons.
	/// </summary>
	public void OnSelectWeapon(int index)
	{
		if (index >= PLAYER.weapons.Length) return;

		PLAYER.current_weapon_index = index;

		SCENE.player.SelectWeapon(PLAYER.current_weapon_index);

		m_button_attack_icon.spriteName = PLAYER.CurrentWeapon.Info.sprite_icon;

		foreach (var slot in m_weapon_slots)
		{
			slot.OnSelectWeapon(index);
		}
	}

    public void SetRechargingEnergy(bool is_recharging)
    {
        m_is_energy_recharging = is_recharging;
        m_label_energy_recharging.gameObject.SetActive(m_is_energy_recharging);
        // While recharging, the energy bar switches to the red sprite and the recharging label
        // shows.
        m_sprite_energy_overlay.spriteName = (m_is_energy_recharging ? "UI_Control_Gauge_Bar_Red" : "UI_Control_Gauge_Bar_Energy");
    }

	/// <summary>
	/// Each call replaces any earlier text and restarts the full four-second duration.
	/// </summary>
	public void Message(string message)
	{
		m_left_message_time = m_message_duration;
        m_label_message.enabled = true;
		m_label_message.text = message;
	}

	void ProcessMessage(float deltaTime)
	{
		if (m_left_message_time > 0.0f)
		{
            m_left_message_time = Mathf.Max(0.0f, m_left_message_time - deltaTime);
			if (m_left_message_time <= 0.0f)
			{
                m_label_message.enabled = false;
                m_label_message.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// At most one bar is shown: a reloading weapon drives the reloading slider, otherwise the
	/// casting slider. Both are hidden when the ratio is 0 or there is no player or weapon.
	/// </summary>
	void ProcessCastShot(float deltaTime)
	{
        bool is_visible = false;
		bool is_reloading = false;

        float casting_ratio = 0;

		if (SCENE.player != null && SCENE.player.CurrentWeapon != null)
		{
            casting_ratio = SCENE.player.CurrentWeapon.GetCastingRatio();

            is_visible = casting_ratio > 0;

			if (is_visible)
			{
                string title = SCENE.player.CurrentWeapon.GetCastingTitle();

                is_reloading = SCENE.player.CurrentWeapon.IsReloading();

                if (is_reloading == true)
                {
                    m_label_reloading.text = title;
                    m_slider_reloading.value = casting_ratio;
                }
                else
                {
                    m_label_casting.text = title;
                    m_slider_casting.value = casting_ratio;
                }
			}
		}

		m_slider_casting.gameObject.SetActive(is_visible && is_reloading == false);
        m_slider_reloading.gameObject.SetActive(is_visible && is_reloading == true);
    }

	
	void ProcessDistance()
	{
		m_slider_distance.value = STAGE.ProgressRatio;
	}

	
	protected override void OnFadeIn(float ratio) { }

	/// <summary>
	/// Keeps the panel opaque while sliding the side groups out to x = ±1000; at ratio 0.5 a left
	/// group at -320 sits at -660.
	/// </summary>
	protected override void OnFadeOut(float ratio) 
	{
        m_panel.alpha = 1.0f;

        m_group_left.localPosition = Vector3.Lerp(m_left_group_pos, new Vector3(-1000, 0, 0), ratio);
        m_group_right.localPosition = Vector3.Lerp(m_right_group_pos, new Vector3(1000, 0, 0), ratio);
    }

	protected override void OnClose() 
	{
        SetHide(false);
        m_panel.alpha = 1.0f;
    }

	void ProcessEvent(float deltaTime)
	{

	}

    /// <summary>
    /// Only stage 0 shows the briefing event, and it needs STAGE.CurrentStageInfo to be set.
    /// </summary>
    public void OnBeginStage(int stage_index)
    {
		if (stage_index == 0)
		{
			string mission = STAGE.CurrentStageInfo.briefing;
			UIEvent_BeginStage e = UI.CreateEvent<UIEvent_BeginStage>(m_group_event_beginstage, Vector3.zero);
			e.SetMessage(mission);
		}
    }

    public void OnClearStage(int stage_index, bool is_success)
    {
        // Hides the HUD whether or not the stage succeeded.
        SetVisible(false, false);
    }

	public void OnBeginJako()
	{
        
    }

    /// <summary>
    /// The danger group is shown from boss ready until OnBossBegin hides it.
    /// </summary>
    public void OnBossReady()
    {
        m_group_danger.SetActive(true);
    }

    public void OnBossBegin()
    {
        m_group_danger.SetActive(false);
    }

    public void OnCampaignClear()
    {
        
    }
}
