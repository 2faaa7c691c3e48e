/*
 * Runs the lobby scene, using the first stage table entry as background and playing the lobby
 * music. On the first frame it decides what to show: it reopens stage selection after a finished
 * play, or greets a new account. Escape closes the first open panel from a fixed list, or asks to
 * quit when none is open.
 */
using UnityEngine;
using INFO;

public class FrameWork_Lobby : IFrameWork {

	/// <summary>
	/// Static, so it survives scene reloads and the greeting voice plays only on the first lobby
	/// entry of a run.
	/// </summary>
	static bool m_is_prime_entrance = false;

	/// <summary>
	/// Per instance, so the play-result check runs once on each lobby load.
	/// </summary>
	bool m_is_checked_play_result = false;

	protected override void OnStartScene()
	{
		PLAYER.OnCheckSample();

		SCENE.InitScene(false, true);

		SCENE.CreateBackground(TABLE.ITable<INFO.STAGE, StageInfo>.Inst.GetByIndex(0).path);

		SOUND.PlayBGM("Lobby", 0f);
	}

	protected override void OnEndScene()
	{
		UI.TerminateScene();
		
		EFF.TerminateScene();

		SCENE.TerminateScene();
	}

	static MessageBox_CallBack ca;

	protected override void OnUpdateFrame()
	{
		float	deltaTime = Time.deltaTime;

		ProcessSystemInput();

		SCENE.Process(deltaTime);

		if( m_is_checked_play_result == false)
		{
			m_is_checked_play_result = true;

			PLAYER.CheckPlayResult();

			// Cleared here so a later lobby entry without a new play does not reopen stage
			// selection.
			if( PLAY.is_played )
			{
				PLAY.is_played = false;
				UI.SetVisiblePanel<UIPanel_Lobby_SelectStage>(true);
			}
			else
			{
				// The flag is cleared first, so the welcome box and the service connect happen
				// once per account.
				if( ACCOUNT.IsNewAccount) {
					ACCOUNT.IsNewAccount = false;
					string title = TEXT.Comment["WELCOME_TITLE"];

					string comment = TEXT.Comment["WELCOME_COMMENT"];

					UI.MessageBox_Comment(title, comment, null);

					MANAGER.PlayService_Connect();
				}

			}
			
		}

		if( m_is_prime_entrance == false)
		{
			m_is_prime_entrance = true;
			SOUND.PlayVoice("voice_AwaitingInstructions", 2f);
		}
	}

	void ProcessSystemInput()
	{
		if( Input.GetKeyUp(KeyCode.Escape)) {
			bool	isClosed = false;
			// The || short-circuits, so at most one panel closes per key press, taken in this
			// list's order.
			isClosed = isClosed || ClosePanel<Panel_MessageBox>();
			isClosed = isClosed || ClosePanel<Panel_MissionReward>();
			isClosed = isClosed || ClosePanel<Panel_Language>();
			isClosed = isClosed || ClosePanel<Panel_ConfirmBuy>();
			isClosed = isClosed || ClosePanel<Panel_Intro>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_Credit>();
			isClosed = isClosed || ClosePanel<Popup_Body_PromotionInfo>();
			isClosed = isClosed || ClosePanel<Panel_Detail_AddOn>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_Shop>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_Option>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_Body>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_Weapon>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_Drone>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_Booster>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_StageInfo>();
			isClosed = isClosed || ClosePanel<UIPanel_Lobby_SelectStage>();

			if( isClosed ) {
				SOUND.PlaySound("Sound/Effect/UI/space-chirp1", 0.75f, false);
			}
			else {
				SOUND.PlaySound("Sound/Effect/UI/window_open", 0.75f, false);
				UI.MessageBox_YesNo("QUITGAME", (result)=> {
					if( result == MESSAGEBOX_RESULT.YES)
						MANAGER.Terminate();
				});
			}
		}
	}

	bool ClosePanel<T>() where T : IPanel
	{
		IPanel panel = UI.GetPanel<T>();
		if( panel != null && panel.IsVisible()) {
			panel.SetVisible(false);
			return true;
		}

		return false;
	}
}
