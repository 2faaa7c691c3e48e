/*
 * Drives a play session as a phase machine held in PLAY.phase. READY runs the stage without
 * draining, PLAY also drains battery and overpower, GAMEOVER and CLEARSTAGE slow the player over a
 * fixed time, and END shows the result panel. OnAwake resets player, stage and play state before
 * Start binds the selected stage. A stage key is handed over through m_next_stage and applied by
 * CheckChangeStage at the start of each ProcessPlay. After END, scene processing and input stop
 * while the phase machine keeps ticking.
 */
using UnityEngine;

using INFO;


public class FrameWork_Play : IFrameWork {

	/// <summary>
	/// Both start as "None", so the first ChangeStage with a real key always differs and triggers a
	/// load.
	/// </summary>
	string m_current_stage = "None";
	string m_next_stage = "None";

	float	m_elapsedPhaseTime;
	float	m_total_play_time;
	bool	m_is_end = false;

	protected override void OnAwake()
	{
		PLAYER.OnCheckSample();

		PLAYER.OnBeginPlay();
		STAGE.OnBeginPlay();
		PLAY.OnBeginPlay();
	}

	protected override void OnStartScene()
	{

		SCENE.InitScene(true, false);

		ChangePhase(PLAY.PHASE.READY);

		BindStage();
		
		SOUND.PlayBGM("Play", 1f);
	}

	protected override void OnEndScene()
	{
		UI.GetPanel<UIPanel_Game_Main>().OnEndScene();

		STAGE.OnTerminatePlay();

		UI.TerminateScene();

		EFF.TerminateScene();

		SCENE.TerminateScene();
	}

	protected override void OnUpdateFrame()
	{
		float	deltaTime = Time.deltaTime;

		m_total_play_time += deltaTime;

		ProcessPhase(deltaTime);

		if( m_is_end == false) {
			SCENE.Process(deltaTime);
			ProcessSystemInput();
		}
	}

	/// <summary>
	/// Every phase change restarts the timer that READY, GAMEOVER and CLEARSTAGE measure against.
	/// </summary>
	void ChangePhase(PLAY.PHASE phase)
	{
		PLAY.phase = phase;
		m_elapsedPhaseTime = 0.0f;
	}

	void ProcessSystemInput()
	{
		// 일시정지
		if( Input.GetKeyUp(KeyCode.Escape) ) {
			UI.TogglePanel<Panel_Game_Pause>();
		}

		if( SCENE.player != null && PLAYER.IsEnable_Move == true) {
			// The else-if chain handles one key per frame: holding A wins over D, and Space fires
			// only when neither is held.
			if( Input.GetKey(KeyCode.A) )
				UI.GetPanel<UIPanel_Game_Main>().MoveX(-1);
			else if( Input.GetKey(KeyCode.D) )
				UI.GetPanel<UIPanel_Game_Main>().MoveX(1);
			else if( Input.GetKeyUp(KeyCode.Space) )
			{
				PLAYER.OnOverPower_Ready();
			}
		}
	}

	void ProcessCheckStatus(float deltaTime)
	{
		if( STAGE.IsPlaying == false)
			return;

		if( PLAYER.IsActive_OverPower == true) {
			// The ratio is the share of the overpower duration still left; 2.5 s left of 5 s gives
			// 0.5, and overpower ends when it reaches 0.
			PLAYER.overpower_lefttime = Mathf.Max(0f, PLAYER.overpower_lefttime - deltaTime);
			PLAYER.overpower_charge_ratio = Mathf.Clamp01(PLAYER.overpower_lefttime / PLAYER.overpower_duration);

			if( PLAYER.overpower_charge_ratio == 0) {
				PLAYER.OnOverPower_End();
			}
		}
		else
			PLAYER.OnCheckOverPower(deltaTime);

		float	cost = STAGE.CurrentStageInfo.GetBatteryCost(ACCOUNT.selected_level);
		// Drain scales with frame time, so a cost of 2 per second removes about 0.033 per frame at
		// 60 fps.
		PLAYER.battery = Mathf.Max(0, PLAYER.battery - cost * deltaTime);

		if( PLAYER.battery <= 0) {
			PLAYER.battery = 0;
			OnGameOver();
		}
	}

	void OnApplicationPause()
	{
		UI.SetVisiblePanel<Panel_Game_Pause>(true);
	}

	void ProcessPhase(float deltaTime)
	{
		m_elapsedPhaseTime += deltaTime;

		
		switch( PLAY.phase)
		{
		case PLAY.PHASE.READY :
			ProcessPlay(deltaTime);
			if( m_elapsedPhaseTime >= DEF.TIME.Phase_Ready) {
				SOUND.PlayVoice("voice_ImReady", 2f);
				ChangePhase(PLAY.PHASE.PLAY);
			}
			break;
		case PLAY.PHASE.PLAY :
			ProcessCheckStatus(deltaTime);
			ProcessPlay(deltaTime);
			break;
		case PLAY.PHASE.GAMEOVER :
			float	gameover_ratio = Mathf.Clamp01( m_elapsedPhaseTime / DEF.TIME.Phase_GameOver);
			// Speed falls linearly from full to a tenth; halfway through the phase the scale is
			// 0.55.
			PLAYER.speed_scale = Mathf.Lerp(1f, 0.1f, gameover_ratio);
			if( gameover_ratio >= 1) {
				SOUND.PlaySound("Sound/Effect/Play/sound_on_stage_shutdown");
				ChangePhase(PLAY.PHASE.END);
			}
			break;
		case PLAY.PHASE.CLEARSTAGE :
			float	clear_ratio = Mathf.Clamp01( m_elapsedPhaseTime / DEF.TIME.Phase_ClearStage);
			PLAYER.speed_scale = Mathf.Lerp(1f, 0.1f, clear_ratio);
			if( clear_ratio >= 1) {
				SOUND.PlaySound("Sound/Effect/Play/sound_on_stage_clear");
				ChangePhase(PLAY.PHASE.END);
			}
			break;
		case PLAY.PHASE.END :
			// m_is_end guards the one-time result setup, because END stays active on every later
			// frame.
			if( m_is_end == false) {
				m_is_end = true;
				UI.GetPanel<UIPanel_Game_Main>().OnEndPlay();
				UI.SetVisiblePanel<Panel_Game_Result>(true);
			}
			break;
		}

	}

	void BindStage()
	{
		STAGE.BindStage(ACCOUNT.selected_stage);

		if( STAGE.CurrentStageInfo != null ) {

			float	tunnel_radius = STAGE.CurrentStageInfo.size;
			DEF.ENV.tunnel_radius = tunnel_radius;

			ChangeStage(STAGE.CurrentStageInfo.key);
			CheckChangeStage();
		}
		else {
			Debug.LogError("[Error] ACCOUNT.selected_stage is not found : " + ACCOUNT.selected_stage);
		}
	}


	void ProcessPlay(float deltaTime)
	{
		CheckChangeStage();
		STAGE.OnProcess(deltaTime);
		PLAY.OnProcessMission(deltaTime);

		if( STAGE.IsStageEnd ) {
			PLAY.OnClearStage();
			ChangePhase(PLAY.PHASE.CLEARSTAGE);
		}
	}

	void ChangeStage(string stage_key)
	{
		m_next_stage = stage_key;
	}

	void CheckChangeStage()
	{
		if( m_next_stage != m_current_stage ) {
			// The key is recorded even when the table has no entry, so a missing stage is not
			// retried each frame.
			m_current_stage = m_next_stage;

			INFO.StageInfo stageInfo = TABLE.ITable<INFO.STAGE, StageInfo>.Inst[m_current_stage];
			if( stageInfo != null ) {
				string bg = stageInfo.path;

				SCENE.CreateBackground(bg);

				STAGE.BeginStage(stageInfo);

				PLAY.OnBeginStage(stageInfo);
			}
		}
	}

	public void OnGameOver()
	{
		PLAY.OnGameOver();
		ChangePhase(PLAY.PHASE.GAMEOVER);
	}
}
