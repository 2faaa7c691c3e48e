/*
 * Lobby options panel that shows and flips music, sound and vibration settings held in CFG, and
 * passes its other buttons on to UI panels, MANAGER and ACCOUNT. On awake it registers with UI,
 * caches its child widgets and hides itself. Each open refreshes the widgets through Invalidate,
 * and each close refreshes the main lobby panel if one is registered.
 */
using UnityEngine;

public class UIPanel_Lobby_Option : IPanel 
{
    UIToggle m_toggle_bgm;
    UIToggle m_toggle_sound;
    UIToggle m_toggle_vibe;
    GameObject m_group_backup;

	/// <summary>
	/// BindUI must run before any invalidate, because OnInvalidate dereferences the cached widgets.
	/// </summary>
	protected override void OnAwake()
	{
		UI.AddPanel(this);
		BindUI();
		SetVisible(false, true);
    }

    private void BindUI()
    {
        // These child names must match the panel's hierarchy, or a later dereference fails with a
        // null reference.
        Transform option = transform.FindChild("Group_Option");
        m_toggle_bgm = option.FindChild("Toggle_BGM").GetComponent<UIToggle>();
        m_toggle_sound = option.FindChild("Toggle_Sound").GetComponent<UIToggle>();
        m_toggle_vibe = option.FindChild("Toggle_Vibrate").GetComponent<UIToggle>();
        m_group_backup = transform.FindChild("Group_BackUp").gameObject;
    }

	protected override void OnOpen()
	{
		Invalidate();
	}

	protected override void OnClose()
	{
		if (UI.GetPanel<UIPanel_Lobby_Main>() != null)
			UI.GetPanel<UIPanel_Lobby_Main>().Invalidate();
	}

    protected override void OnInvalidate()
    {
        m_toggle_bgm.value = CFG.SOUND.isEnableMusic;
        m_toggle_sound.value = CFG.SOUND.isEnableSound;
        m_toggle_vibe.value = CFG.INPUT.is_vibe;

        // The connection is read only on invalidate, so the backup group stays as it was if the
        // state changes while the panel is open.
        bool is_connected = (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED);

        m_group_backup.SetActive(is_connected);
    }

	public void OnToggle_BGM()
	{
        // The flipped config value is pushed back to the widget and saved to file on every click.
        CFG.SOUND.isEnableMusic = !CFG.SOUND.isEnableMusic;
        m_toggle_bgm.value = CFG.SOUND.isEnableMusic;
		CFG.FILE.SaveConfig();
	}

	public void OnToggle_Sound()
	{
        CFG.SOUND.isEnableSound = !CFG.SOUND.isEnableSound;
        m_toggle_sound.value = CFG.SOUND.isEnableSound;
		CFG.FILE.SaveConfig();
	}

    public void OnToggle_Vibe()
    {
        CFG.INPUT.is_vibe = !CFG.INPUT.is_vibe;
        m_toggle_vibe.value = CFG.INPUT.is_vibe;
        CFG.FILE.SaveConfig();
    }

	public void OnButton_Intro()
	{
        UI.SetVisiblePanel<Panel_Intro>(true);
	}

	public void OnButton_Language()
	{
		UI.SetVisiblePanel<Panel_Language>(true);
	}

	public void OnButton_Credit()
	{
		UI.SetVisiblePanel<UIPanel_Lobby_Credit>(true);
	}

	public void OnButton_Rating()
	{
        MANAGER.LinkRating();
    }

	public void OnButton_GooglePlayGameService_ToggleConnect()
	{
        MANAGER.PlayService_ToggleConnect();
    }

	public void OnButton_GooglePlayGameService_ResetAchieve()
	{
        MANAGER.ResetAchieve();
	}

    public void OnButton_Backup()
    {
        ACCOUNT.Backup();
    }

    public void OnButton_Restore()
    {
        ACCOUNT.Restore();
    }
}
