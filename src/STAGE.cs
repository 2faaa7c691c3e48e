/*
 * Runs a stage as a phase machine. BeginStage sets the emit settings and enters BEGIN; after that
 * OnProcess, called each frame, adds distance from the player's speed and dispatches to the
 * handler for the current phase. ChangePhase zeroes the shared phase timer before calling each
 * entry hook. The handlers move BEGIN to JAKO, and JAKO or BOSS to END_DELAY, then END, where
 * score and rank are settled; BeginBoss switches to BOSS_READY. Enemies are emitted on a timer
 * that shrinks with progress, and waves from the stage table start when the distance travelled
 * reaches their position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class STAGE
{
	public enum PHASE
	{
		BEGIN,
		JAKO,
		BOSS_READY,
		BOSS,
		END_DELAY,
		END,
		CHANGE_DELAY,
	}
	
	static PHASE			m_phase					= PHASE.BEGIN;
	public static INFO.StageInfo		CurrentStageInfo		{ get { return m_stage_info; } }
	static INFO.StageInfo				m_stage_info			= null;
	static bool							m_is_stage_end			= false;
	public static bool					IsStageEnd				{ get { return m_is_stage_end; } }
	
	static float						m_elapsed_time			= 0;
	static float						m_elapsed_emit_time		= 0;
	static float						m_progress_position		= 0;
	/// <summary>
	/// The share of the stage length travelled, clamped to 0..1; e.g. a position of 300 on a stage
	/// of length 600 gives 0.5.
	/// </summary>
	public static float					ProgressRatio			{ get { return Mathf.Clamp01(m_progress_position / CurrentStageInfo.length); } }
	
	static int							m_sector_index			= 0;
	static float						m_begin_duration		= 1.0f;
	
	static float						m_duration_boss_ready	= 2.5f;
	static AudioSource					m_sound_boss_begin		= null;
	
	public static bool					IsPlaying				{ get { return		(m_phase == PHASE.JAKO) 
																					||	(m_phase == PHASE.BOSS_READY) 
																					||	(m_phase == PHASE.BOSS); } }
	static Object_Enemy					m_boss					= null;
	
	static float 						m_duration_end_delay	= 2.0f;
	static float						m_duration_bossdead_delay	= 3.0f;
	static float						m_duration_change_delay	= 1.0f;
	
	/// <summary>
	/// The stage_key argument is not read; the stage is looked up by ACCOUNT.selected_stage.
	/// </summary>
	public static void BindStage(string stage_key)
	{
		// 이제 외부에서 stage를 넣는 레거시한 구조를 폐기하고
		// 저장된 세이브 데이타로부터 stage를 불러온다.
		m_stage_info	= TABLE.ITable<INFO.STAGE, INFO.StageInfo>.Inst[ACCOUNT.selected_stage];
	}
	
	public static void OnProcess(float deltaTime)
	{
		// Once m_is_stage_end is set, no timer, distance or phase handler advances until
		// OnBeginStage clears it.
		if(!m_is_stage_end)
		{
			m_elapsed_time			+= deltaTime;
			m_elapsed_emit_time		+= deltaTime;
			
			ProcessDistance(deltaTime);
			
			switch(m_phase)
			{
				case	PHASE.BEGIN:		{ OnProcess_BeginStage(deltaTime); }	break;
				case	PHASE.JAKO:			{ OnProcess_Jako(deltaTime); }			break;
				case	PHASE.BOSS_READY:	{ OnProcess_Boss_Ready(deltaTime); }	break;
				case	PHASE.BOSS:			{ OnProcess_Boss(deltaTime); }			break;
				case	PHASE.END_DELAY:	{ OnProcess_End_Delay(deltaTime); }		break;
				case	PHASE.END:			{ OnProcess_ClearStage(deltaTime); }	break;
				case	PHASE.CHANGE_DELAY:	{ OnProcess_Change(deltaTime); }		break;
			}
		}
	}
	
	static void ProcessDistance(float deltaTime)
	{
		// e.g. a speed of 20 with a scale of 1.5 over a deltaTime of 0.02 adds 0.6 units.
		float deltaDistance			= (PLAYER.speed * PLAYER.speed_scale) * deltaTime;
		m_progress_position			+= deltaDistance;
	}

	public static void BeginStage(INFO.StageInfo stage_info)
	{
		if(stage_info == null)
		{
			Debug.LogError("[Error] STAGE.BeginStage - stage_info is null");
			return;
		}
			
		m_stage_info	= stage_info;
		
		// 한번만 bind 하지만 replay에서 다시 불러주기 위해..
		BindEmit();
		
		ChangePhase(PHASE.BEGIN);
	}
	
	static void ChangePhase(PHASE phase)
	{
		m_phase = phase;
		
		// The timer is reset before the entry hook, so each handler times its phase from zero;
		// OnProcess_Boss relies on this to spot the first frame after the boss dies.
		m_elapsed_phase_time = 0;
		
		if(m_phase == PHASE.BEGIN)				{ OnBeginStage(); }
		else if(m_phase == PHASE.JAKO)			{ OnBeginJako(); }
		else if(m_phase == PHASE.BOSS_READY)	{ OnBossReady(); }
		else if(m_phase == PHASE.BOSS)			{ OnBossBegin(); }
		else if(m_phase == PHASE.END_DELAY)		{ OnEndDelay(); }
		else if(m_phase == PHASE.END)			{ OnClearStage(); }
		else if(m_phase == PHASE.CHANGE_DELAY)	{ OnChangeStage(); }
		
	}
	
	public static void OnBeginPlay()
	{
		// Clearing m_boss matters to CheckEmit, which keeps emitting past 95% progress only while
		// a boss is set.
		m_sector_index		= 0;
		m_boss				= null;
	}
	
	public static void OnTerminatePlay()
	{
		
	}

	
	static void OnBeginStage()
	{
		// 씬 배경을 바꿔준다.
		
		m_sector_index++;
		
		m_progress_position	= 0;
		m_elapsed_time		= 0;
		m_elapsed_emit_time	= 0;
		m_is_stage_end		= false;
		
		SCENE.CreateBackground(CurrentStageInfo.path);
		
		// m_sector_index has just been incremented and starts at 1 after OnBeginPlay, so this
		// panel gets a zero-based index, while the clear panel later gets the one-based one.
		if(UI.GetPanel<UIPanel_Game_Main>() != null)
			UI.GetPanel<UIPanel_Game_Main>().OnBeginStage(m_sector_index - 1);
		
		SCENE.player.OnBeginStage();
		
		BindWaves();
	}
	
	static void OnBeginJako()
	{
		if(UI.GetPanel<UIPanel_Game_Main>() != null)
			UI.GetPanel<UIPanel_Game_Main>().OnBeginJako();
	}
	
	public static void BeginBoss(Object_Enemy boss)
	{
		m_boss			= boss;
		
		UI.GetPanel<UIPanel_Game_Main>().OnBossReady();
		
		// The alarm loops until OnProcess_Boss_Ready stops it after m_duration_boss_ready seconds.
		m_sound_boss_begin	= SOUND.PlaySound( "Sound/Effect/Play/Boss/boss_alarm", 1, true );
		
		ChangePhase(PHASE.BOSS_READY);
	}
	
	static void OnBossReady()
	{
		// 웨이브를 종료시킨다.
		m_waves.Clear();
		
		// 화면출력을 보인다.
		string resource	= "BackGround/Stage_Sample/Stage_Sample_Boss_Ready";
		OBJ.CreateObject(resource, null);
	}
	
	static void OnBossBegin()
	{
		Debug.Log("=== OnBossBegin");
	}
	
	static void OnEndDelay()
	{
		Debug.Log("=== OnEndDelay");
	}

	static void OnClearStage()
	{
		Debug.Log("=== OnClearStage");
		
		PLAY.OnClearStage(CurrentStageInfo);
		
		string msg 			= "Rank_C";
		// These are the score and cell amounts before the rank cut; e.g. a clear_score of 1000
		// with a score bonus of 1.2 and an account scale of 1 gives 1200, which rank A halves to
		// 600.
		int score			= (int)(CurrentStageInfo.clear_score * PLAYER.score_bonus * ACCOUNT.GetScoreScale());
		int cell			= (int)((CurrentStageInfo.clear_cell) * ACCOUNT.GetCellScale());
				               	
		// The ranks are tested in order and the first limit the mistake count fits decides, so a
		// count within the S limit never reaches the A test.
		if(PLAY.Mistakes.Value == 0)	
		{ 
			msg 						= "Rank_Perfect"; 
			PLAY.is_clear_success 		= true; 
			PLAY.clear_rank				= 4;
		}
		else if(PLAY.Mistakes.Value <= m_stage_info.MissRank_S)	
		{ 
			msg 						= "Rank_S"; 
			score						= Mathf.FloorToInt(score * 0.75f);
			cell						= Mathf.FloorToInt(cell * 0.75f);
			PLAY.is_clear_success 		= true; 
			PLAY.clear_rank				= 3;
		}
		else if(PLAY.Mistakes.Value <= m_stage_info.MissRank_A)	
		{ 
			msg 						= "Rank_A"; 
			score						= Mathf.FloorToInt(score * 0.5f);
			cell						= Mathf.FloorToInt(cell * 0.5f);
			PLAY.is_clear_success 		= true; 
			PLAY.clear_rank				= 2;
		}
		else if(PLAY.Mistakes.Value <= m_stage_info.MissRank_B)	
		{
			msg 						= "Rank_B"; 
			score						= Mathf.FloorToInt(score * 0.25f);
			cell						= Mathf.FloorToInt(cell * 0.25f);
			PLAY.is_clear_success 		= true; 	
			PLAY.clear_rank				= 1;
		}
		else
		{
			// Past the B limit the clear counts as failed and only a tenth of the score and cells
			// is paid.
			msg 						= "Rank_C"; 
			score						= Mathf.FloorToInt(score * 0.1f);
			cell						= Mathf.FloorToInt(cell * 0.1f);
			PLAY.is_clear_success 		= false; 			
		}
		
		// Setting this stops OnProcess from running any further phase handler.
		m_is_stage_end	= true;

		UI.GetPanel<UIPanel_Game_Main>().OnClearStage(m_sector_index - 1, PLAY.is_clear_success);
		
		// 스테이지 클리어 결과를 보여주는 메시지 창
		Panel_Game_SectorClear panel = UI.SetVisiblePanel<Panel_Game_SectorClear>(true);

		panel.BindInfo(m_sector_index, msg, score, cell);
	}
	
	static void OnChangeStage()
	{
		SCENE.OnChangeStage();
		
		UI.SetVisiblePanel<Panel_Game_SectorClear>(false);
	}

	
	static float			m_elapsed_phase_time	= 0;

	static void OnProcess_BeginStage(float deltaTime)
	{
		m_elapsed_phase_time		+= deltaTime;
		
		// With m_begin_duration at 1 s, JAKO starts one second after the stage begins.
		float ratio					= Mathf.Clamp01(m_elapsed_phase_time / m_begin_duration);
		
		if(ratio >= 1.0f)
			ChangePhase(PHASE.JAKO);
	}

	static void OnProcess_Jako(float deltaTime)
	{
		CheckEmit(deltaTime);
		
		ProcessWave(deltaTime);
		
		if(ProgressRatio >= 1.0f)
		{
			// A non-boss stage ends only when the full distance is covered and the scene holds no
			// enemies or items; on a boss stage this branch never fires and the boss phases end
			// it.
			if (!m_stage_info.IsBossStage && SCENE.GetEnemyAndItemCount() == 0)
			{
				ChangePhase(PHASE.END_DELAY);
			}
		}
	}
	
	static void OnProcess_Boss_Ready(float deltaTime)
	{
		m_elapsed_phase_time		+= deltaTime;
		
		// The handover to BOSS waits m_duration_boss_ready seconds, 2.5 by default, from the
		// boss's arrival.
		if (m_elapsed_phase_time >= m_duration_boss_ready)
		{
			if(m_sound_boss_begin != null)
			{
				m_sound_boss_begin.Stop();
				m_sound_boss_begin	= null;
			}

			UI.GetPanel<UIPanel_Game_Main>().OnBossBegin();
			
			ChangePhase(PHASE.BOSS);
		}
	}

	// 보스가 출현했을 경우 보스가 사망하기 전까지는 더이상 웨이브를 출현시키지 않는다.
	static void OnProcess_Boss(float deltaTime)
	{
		// While the boss lives, the phase timer is not advanced, so it is still zero on the first
		// frame the boss is dead.
		if(!m_boss.IsDead)
		{
			CheckEmit(deltaTime);
		}
		else
		{
			// This runs once, on that first dead frame: it grants 10 battery and clears all
			// enemies before the three-second delay.
			if(m_elapsed_phase_time == 0)
			{
				PLAYER.DeltaBattery(10);
				SCENE.DestroyAllEnemy();
			}
			
			m_elapsed_phase_time 		+= deltaTime;
			
			if(m_elapsed_phase_time >= m_duration_bossdead_delay)
				ChangePhase(PHASE.END_DELAY);
		}
	}
	
	static void OnProcess_End_Delay(float deltaTime)
	{
		m_elapsed_phase_time 		+= deltaTime;
		
		if(m_elapsed_phase_time >= m_duration_end_delay)
			ChangePhase(PHASE.END);
	}

	static void OnProcess_ClearStage(float deltaTime)
	{
		m_elapsed_phase_time		+= deltaTime;
		
		SCENE.player.OnProcessEndStage(deltaTime);
		
		// The phase finishes after DEF.TIME.Duration_Clear_Stage seconds, and it moves on only
		// while IsStageEnd is false.
		float ratio					= Mathf.Clamp01(m_elapsed_phase_time / DEF.TIME.Duration_Clear_Stage);
		
		if(ratio >= 1.0f)
		{
			if(!IsStageEnd)
				ChangePhase(PHASE.CHANGE_DELAY);
		}
	}
	
	static void OnProcess_Change(float deltaTime)
	{
		m_elapsed_phase_time		+= deltaTime;
		
		if(m_elapsed_phase_time >= m_duration_change_delay)
		{
			// The stage ends one second after the change phase begins, which halts OnProcess.
			m_is_stage_end		= true;
		}
	}
	
	#region Stage Wave
	
	static List<INST.StageWave>  m_waves					= new List<INST.StageWave>();
	
	// 내부적으로 wave를 만들어서 시행한다.
	static void BindWaves()
	{
		// The waves are rebuilt from the stage table each time a stage begins, and null entries
		// are skipped.
		m_waves.Clear();
		
		for(int i = 0 ; i < CurrentStageInfo.sector_wave_list.Count ; ++i)
		{
			INFO.WaveInfo wave_info		= CurrentStageInfo.sector_wave_list[i];
			
			if(wave_info != null)
			{
				INST.StageWave createdWave		= new INST.StageWave();
				
				createdWave.Init( wave_info );
				
				m_waves.Add( createdWave );
			}
		}
	}
	
	static void ProcessWave(float deltaTime)
	{
		for(int i = 0 ; i < m_waves.Count ; ++i)
		{
			INST.StageWave stage_wave			= m_waves[i];
			
			// Each wave starts once, on the first frame the distance reaches its position, yet
			// OnProgress is called on every wave every frame, active or not.
			if(stage_wave.is_activated == false && m_progress_position >= stage_wave.Position)
				stage_wave.OnActive();
			
			stage_wave.OnProgress(deltaTime);
		}
	}
	
	#endregion
	
	#region Emit Enemy
	
	static string		m_emit_enemy_key		= "Enemy_0";
	static float		m_emit_tick_begin		= 5.0f;
	static float		m_emit_tick_end			= 3.0f;
	static int			m_emit_count_min		= 1;
	static int			m_emit_count_max		= 2;
	
	static float		m_emit_tick				= 5;
	static float		m_emit_z				= 140.0f;
	
	static void BindEmit()
	{
		// Only the end interval is scaled by the account factor. Both counts are raised by the
		// selected level; e.g. an emit_count of (1,2) at level 3 gives 4 to 5 enemies.
		m_emit_enemy_key	= m_stage_info.emit_enemy_key;
		
		float tick_scale		= ACCOUNT.GetEnemyEmitTickScale();
		
		m_emit_tick_begin	= m_stage_info.emit_tick.x;
		m_emit_tick_end		= m_stage_info.emit_tick.y * tick_scale;
		
		m_emit_count_min	= (int)m_stage_info.emit_count.x + ACCOUNT.selected_level;
		m_emit_count_max	= (int)m_stage_info.emit_count.y + ACCOUNT.selected_level;
	}
	
	static void CheckEmit(float deltaTime)
	{
		// 95프로 이상 진행되면 발사를 종료시킨다.
		if ((ProgressRatio >= 0.95f) && m_boss == null) return;
		
		// With a boss set, the 95% cutoff above does not apply and emission goes on at any
		// progress.
		if (m_elapsed_emit_time >= m_emit_tick)
		{
			m_elapsed_emit_time			= 0;
			
			// The next interval blends from the begin value toward the end value by progress; e.g.
			// 5 and 3 at a ratio of 0.5 give 4 s. It is worked out only when an emission fires, so
			// each wait uses the value from the emission before.
			m_emit_tick					= Mathf.Lerp(m_emit_tick_begin, m_emit_tick_end, ProgressRatio);
			
			// The integer form of Random.Range excludes its upper bound, so the +1 makes the
			// maximum reachable.
			int count					= UnityEngine.Random.Range(m_emit_count_min, m_emit_count_max + 1);
			
			for(int i = 0 ; i < count ; ++i)
			{
				// Enemies spawn across the tunnel width, close to mid height, and 130 to 150 units
				// ahead along Z.
				Vector3 pos		= new Vector3(UnityEngine.Random.Range(-DEF.ENV.tunnel_radius, DEF.ENV.tunnel_radius), 
				                              	UnityEngine.Random.Range(-0.3f, 0.3f),
				                              	m_emit_z + UnityEngine.Random.Range(-10.0f, 10.0f));
				                              
				SCENE.CreateEnemy(m_emit_enemy_key, pos);
			}
		}
	}
	
	#endregion
}
