/*
 * Pause menu that stops game time while it is open. OnOpen sets the time scale to zero, and
 * closing the panel, pressing the close button or quitting to the lobby each set it back to one.
 */
using UnityEngine;

public class Panel_Game_Pause : IPanel
{
    // Use this for initialization
    protected override void OnStart()
    {
        UI.AddPanel(this);
        BindUI();

        SetVisible(true, true);
    }

    void BindUI()
    {
    }

    protected override void OnOpen()
    {
        Time.timeScale = 0f;   // when panel opened, game go pause.

        SOUND.PlaySound("Sound/Effect/UI/window_open");

        MANAGER.Analytics_Event("Play", "Event", "Pause");
    }

    protected override void OnClose()
    {
        Time.timeScale = 1f;
        SOUND.PlaySound("Sound/Effect/UI/window_close");
    }

    public void OnQuit()
    {
        MANAGER.Analytics_Event("Play", "Event", "Quit");
        SOUND.PlayVoice("voice_AsYouWish", 2f);

        PLAY.is_cancel_play = true;
        // Time.timeScale is global and survives the scene change, so it must be restored here or
        // the lobby would load frozen.
        Time.timeScale = 1f;
        MANAGER.SceneToLobby();
    }

    public override void OnButtonClose()
    {
        Time.timeScale = 1f;
        base.OnButtonClose();
    }
}
