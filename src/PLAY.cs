/*
 * Holds the current play session as shared static state: phase, timers, the pause flag, counters
 * kept in ValueSetInt bases, and mission progress. OnBeginPlay resets the counters, marks the
 * session as played and creates a new mission progress. Gameplay events then add scaled amounts
 * into Score, Cell and Breaks.
 */
using UnityEngine;

public static class PLAY
{
	public enum PHASE
	{
		READY,
		PLAY,
		GAMEOVER,
		CLEARSTAGE,
		END,
    }
	
	public static PHASE phase = PHASE.READY;
	public static bool is_played = false;
	public static float current_playtime_total = 0;
	public static float current_playtime_stage = 0;
	public static bool is_pause = false;
	/// <summary>
	/// True until the first Reset, which sets it to false.
	/// </summary>
	public static bool is_cancel_play = true;
	public static bool is_clear_success = false;
	public static int clear_rank = 0;
	public static ValueSetInt Score = new ValueSetInt();
	public static ValueSetInt Cell = new ValueSetInt();
	public static ValueSetInt Breaks = new ValueSetInt();
	public static ValueSetInt Cleared_StageId = new ValueSetInt();
	public static ValueSetInt Mistakes = new ValueSetInt();

    /// <summary>
    /// Pending bonuses that UpdatePlayReward folds into Score and Cell and then zeroes.
    /// </summary>
    public static int score_bonus = 0;
    public static int cell_bonus = 0;

    public static INST.MissionProgress mission_progress = null;


	//플레이에 필요한 파라메터들이 초기화 되는 함수.
	public static void Reset()
	{
		// phase and is_played are left as they are; OnBeginPlay sets is_played right after this
		// call.
		current_playtime_total = 0;
		current_playtime_stage = 0;
		Score.Base = 0;
		Cell.Base = 0;
		Breaks.Base = 0;
		Cleared_StageId.Base = 0;
		Mistakes.Base = 0;
        score_bonus = 0;
        cell_bonus = 0;
		is_pause = false;
		is_cancel_play = false;
		is_clear_success = false;
		clear_rank = 0;
		mission_progress = null;
	}

	public static void OnBeginPlay()
	{
		Reset();

		is_played = true;

		// mission
		mission_progress = new INST.MissionProgress();
		if (PLAYER.CurrentMission != null)
		{
			mission_progress.is_begin = true;
		}
	}

	public static void OnBeginStage(INFO.StageInfo stage_info)
	{
		current_playtime_stage = 0;
	}
    #region Reward. Cookie
    public static void UpdatePlayReward()
    {
        // Bonuses are added unscaled, unlike amounts that go through OnGainScore and OnGainCell.
        Score.Base += score_bonus;
        Cell.Base += cell_bonus;
        SCENE.player.OnPlayReward();

        score_bonus = 0;
        cell_bonus = 0;
    }

    #endregion

    public static void Pause(bool pause)
	{
		// Acts only on a change, so repeating the same value leaves the time scale and the panel
		// alone.
		if (is_pause != pause)
		{
			is_pause = pause;
			Time.timeScale = is_pause ? 0.0f : 1.0f;
			UI.SetVisiblePanel<Panel_Game_Pause>(is_pause);
		}
	}

	public static void OnProcessMission(float deltaTime)
	{
	}

	public static void OnClearStage(INFO.StageInfo stage_info)
	{
		if (stage_info != null)
		{
			Cleared_StageId.Base = stage_info.id;
		}
	}

	public static void OnClearStage()
	{
		SOUND.PlayVoice("voice_YouGotIt",2.0f);
	}

	public static void OnGameOver()
	{
		SOUND.PlayVoice("voice_ShuttingDown",2.0f);
	}

	public static void OnCritical(int damage)
	{
	}
		
	public static void OnDestroyEnemy(INFO.EnemyInfo enemy_info)
	{
		if (enemy_info != null)
		{
			// The score is scaled twice: a score of 100 with a bonus scale of 1.5 gives 150 here,
			// and OnGainScore multiplies that again. Each int cast truncates.
			int addScore = (int)(enemy_info.score * PLAYER.GetScoreBonusScale());
			OnGainScore(addScore);
			// Breaks grows by the enemy's life value, not by one per enemy.
			Breaks.Base = Breaks.Value + enemy_info.life;
		}
	}

	public static int OnGainScore(int score)
	{
		// For example, 150 × score_bonus 1.2 × account scale 1.0 = 180; the truncated amount is
		// both added and returned.
		score = (int)(score * PLAYER.score_bonus * ACCOUNT.GetScoreScale());
		Score.Base += score;
		return score;
	}

	public static int OnGainCell(int cells)
	{
		cells = (int)(cells * ACCOUNT.GetCellScale());
		Cell.Base += cells;
		return cells;
	}
}
