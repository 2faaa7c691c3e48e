/*
 * Runs the title scene: loads saved options and text, waits two seconds, then loads the local
 * account. A new account gets its language from the system language, and that choice is saved.
 * After that the scene moves to the lobby.
 */
using UnityEngine;

using CFG;
using TABLE;

public class FrameWork_Title : IFrameWork {

	float	m_elapsed_time;

	bool	m_is_allow_login;
	bool	m_is_allow_load;

	protected override void OnStartScene()
	{
		CFG.FILE.LoadConfig();

		TEXT.Bind();

		SOUND.PlayBGM("Lobby", 0f);

		MANAGER.CheckAndroidModule();
	}

	protected override void OnEndScene()
	{		
		UI.TerminateScene();

		SCENE.TerminateScene();
	}

	protected override void OnUpdateFrame()
	{
		float	deltaTime = Time.deltaTime;

		m_elapsed_time += deltaTime;

		// Both flags being false means this block runs only once; afterwards m_is_allow_login
		// stays true.
		if( m_elapsed_time >= 2f && m_is_allow_load == false && m_is_allow_login == false) {
			m_is_allow_load = true;

			bool	isAvailableNetwork = MANAGER.IsAvailableNetwork;

			if( isAvailableNetwork ) {
				Debug.Log("===== GooglePlayConnection.state : " + GooglePlayConnection.state);
			}
		}

		if( m_is_allow_load ) {
			m_is_allow_load = false;
			ACCOUNT.LoadLocal();
			

			if( ACCOUNT.IsNewAccount) {

				CFG.PUBLISH.language = Application.systemLanguage == SystemLanguage.Korean ? "kor" : "eng";
				UI.BindLanguage();

				CFG.FILE.SaveConfig();

				m_is_allow_login = true;
			}
			else {
				m_is_allow_login = true;
			}			
		}

		if( m_is_allow_login) {
			MANAGER.SceneToLobby();
		}
	}
}
