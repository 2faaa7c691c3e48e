/*
 * Drives whole rounds of the game through the test host and checks what the screen, audio and
 * account show at each step. Each test starts from Game.NewAccount, notes Host.Exceptions and
 * changes account fields through their Base values. It then sends input as command strings through
 * Game.Do and advances frames with Player.Run or Game.RunUntil. Steer is the shared flying driver:
 * each frame it picks a target and holds a key, so rounds reach game over, a sector clear or a
 * first score without scripted timings. Each test ends by comparing Host.Exceptions, so any
 * exception logged during the run fails it.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>J15, J16, J23, J31-J33: stage select, stage info, a round from its start to its end, pause.</summary>
public class RoundTests
{
	/// <summary>
	/// Prefix of the HUD panel's object paths, joined with child paths for Active checks and touch
	/// commands.
	/// </summary>
	const string Hud = "UIPanel_Game_Main/";

	/// <summary>Frames until the condition, the breaker steered with the A/D keys toward the nearest enemy ahead.</summary>
	static void Steer(Func<bool> until)
	{
		// At most 9000 frames run, so a round that never meets the condition leaves the loop and
		// fails the Assert below instead of hanging.
		for (int i = 0; i < 9000 && !until(); ++i)
		{
			// The target is the live enemy with the smallest z above 2, that is the nearest one
			// ahead; enemies at z 2 or below are passed over.
			Object_Enemy next = null;
			foreach (Object_Enemy e in Host.FindAll<Object_Enemy>())
			{
				if (!e.IsDead && e.transform.position.z > 2 && (next == null || e.transform.position.z < next.transform.position.z))
					next = e;
			}
			// With no target dx is 0 and the breaker flies straight. The 0.2 dead zone keeps it
			// from switching keys once lined up: dx 0.5 holds D for a frame, dx -0.1 just runs
			// one.
			float dx = next == null ? 0 : next.transform.position.x - SCENE.player.transform.position.x;
			Game.Do(dx > 0.2f ? "hold D 1" : dx < -0.2f ? "hold A 1" : "run 1");
		}
		// The condition is checked again so that a loop which ran out of frames fails the test.
		Assert.True(until());
	}

	static bool Active(string path)
	{
		// activeInHierarchy is false when the object or any parent is inactive, so a label under a
		// hidden group counts as not active.
		return Player.FindPath(path).activeInHierarchy;
	}

	static string Number(int n)
	{
		// Group separators with no decimals under the invariant culture, whatever the machine's
		// culture: 12345 gives "12,345", as the result panel shows scores.
		return n.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
	}

	static void CloseResult()
	{
		// Closes the result panel, waits for the lobby scene, then runs two frames before callers
		// read the account and lobby panels.
		Game.Do("press Panel_Game_Result OnButtonClose");
		Game.RunUntil(() => Host.CurrentScene == "Scene_Lobby");
		Player.Run(2);
	}

	[Fact]
	public void PlayStartsTheChosenStageWithTheLoadout()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		// Opens stage 2 and a second weapon slot, then puts a level 2 Laser in that slot, a
		// Battery drone and three Barrier boosters into the player's loadout.
		ACCOUNT.StageId.Base = 2;
		ACCOUNT.weapon_slots.Base = 2;
		ACCOUNT.weapons["Laser"].level = 2;
		PLAYER.weapons[1] = ACCOUNT.weapons["Laser"];
		ACCOUNT.drones["Battery"].level = 1;
		PLAYER.drones[0] = ACCOUNT.drones["Battery"];
		ACCOUNT.boosters["Barrier"].count = 3;
		PLAYER.boosters[0] = ACCOUNT.boosters["Barrier"];
		// Dismisses the new account's comment panel, opens stage select on normal difficulty and
		// touches the second stage tile, which brings up its info panel.
		Game.Do("press Panel_Lobby_Comment OnOK", "press UIPanel_Lobby_Main OnButton_Play", "run 2", "press UIPanel_Lobby_SelectStage OnButton_Normal",
			"run 2", "touch ListItem_Stage#2 click", "run 2");
		// Player.Screen lists each visible label as "path: text", so the stage info is checked as
		// substrings.
		string info = Player.Screen();
		Assert.Contains("Group_Info_Normal/Label_Stage_Name: Vessel 2", info);
		Assert.Contains("Group_Battery_Cost/Label_Battery_Cost: 0.5", info);
		Assert.Contains("Group_Reward_Cell/Label_Value: 250", info);
		Assert.Contains("Group_RankCondition/Label_Rank_B: 5", info);

		Game.Do("press UIPanel_Lobby_StageInfo OnButton_Play");
		Game.RunUntil(() => Host.CurrentScene == "Scene_Play");
		// Forty frames after the scene loads the round is still in READY; ten more reach PLAY.
		Player.Run(40);
		Assert.Equal(PLAY.PHASE.READY, PLAY.phase);
		Assert.Equal("Stage_Vessel_2", STAGE.CurrentStageInfo.key);
		// The first slot keeps the Particle weapon next to the equipped Laser, so each weapon type
		// is spawned once.
		Assert.Single(Host.FindAll<Weapon_Particle>());
		Assert.Single(Host.FindAll<Weapon_Laser>());
		Assert.Single(Host.FindAll<Object_Drone_Battery>());
		// The battery starts at 120 with this loadout, and the HUD gauge shows the same value as
		// 120%.
		Assert.Equal(120f, PLAYER.battery);
		string hud = Player.Screen();
		Assert.Contains("Gauge_Battery/Label: 120%", hud);
		Assert.Contains("Button_Weapon_Slot_2/Sprite_Icon [Icon_Weapon_Laser_On]", hud);
		Assert.Contains("Button_Booster_Slot_1/Sprite_Icon [Icon_Booster_Barrier]", hud);
		Assert.DoesNotContain("Button_Booster_Slot_2", hud);
		Assert.Contains("UIEvent_BeginStage/Label_Message: Clear the vessel", hud);
		Assert.Contains(Host.FindAll<AudioSource>(), s => s.clip != null && s.clip.name == "Play" && s.isPlaying);
		Player.Run(10);
		Assert.Equal(PLAY.PHASE.PLAY, PLAY.phase);
		Player.Run(60);
		Assert.Contains("Label_Message: " + STAGE.CurrentStageInfo.briefing, Player.Screen());

		// a first round (no breaks yet): the play guide stops the round until it is paged through
		Game.RunUntil(() => Game.Visible<Panel_Guide_Play>());
		Player.Run(15);
		// A time scale of 0 is how the guide holds the round.
		Assert.Equal(0f, Time.timeScale);
		// Eight Next presses page through the guide; it closes and the time scale returns to 1.
		for (int page = 0; page < 8; ++page)
			Game.Do("press Panel_Guide_Play OnButton_Next", "run 1");
		Player.Run(15);
		Assert.False(Game.Visible<Panel_Guide_Play>());
		Assert.Equal(1f, Time.timeScale);
		// Escape opens the pause panel, and its Quit leaves the round for the lobby.
		Game.Do("key Escape", "press Panel_Game_Pause OnQuit");
		Game.RunUntil(() => Host.CurrentScene == "Scene_Lobby");
		Player.Run(2);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ARoundToGameOverEndsInTheLobbyWithItsScore()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		// A break count of 1 keeps the play guide away, since it only stops a first round.
		ACCOUNT.BreakCount.Base = 1;
		ACCOUNT.StageId.Base = 2;
		Game.EnterRound(2);
		// Over 30 frames the battery drops by the stage's cost at index 0 and progress grows by
		// speed / length; the 2 and 3 decimal places absorb float rounding.
		float battery = PLAYER.battery, progress = STAGE.ProgressRatio;
		Player.Run(30);
		Assert.Equal(battery - STAGE.CurrentStageInfo.GetBatteryCost(0), PLAYER.battery, 2);
		Assert.Equal(progress + PLAYER.speed / STAGE.CurrentStageInfo.length, STAGE.ProgressRatio, 3);
		Assert.False(Active(Hud + "Group_Left/Gauge_Battery/Label_BatteryLow"));

		// the breaker flies into the enemies, fires nothing; the HUD shows the pinch in the next frame, before that
		// frame's hits and pickups
		Steer(() => PLAYER.TotalBatteryRatio <= 0.15f);
		// One frame after the battery ratio falls to 15% or less, the low label, the warning frame
		// and the pinch loop sound are all on.
		Player.Run(1);
		Assert.True(Active(Hud + "Group_Left/Gauge_Battery/Label_BatteryLow"));
		Assert.True(Active(Hud + "Group_Screen/Frame_Warning"));
		Assert.Contains(Host.FindAll<AudioSource>(), s => s.clip != null && s.clip.name == "sound_on_pinch_loop" && s.isPlaying);
		Steer(() => PLAY.phase == PLAY.PHASE.GAMEOVER);
		Assert.Equal(0f, PLAYER.battery);
		Game.RunUntil(() => Game.Visible<Panel_Game_Result>());
		// After game over the player's speed scale sits at 0.1 while the result panel shows.
		Assert.Equal(0.1f, PLAYER.speed_scale, 3);
		Assert.True(Active("Panel_Game_Result/Group_Title/Label_Title_GameOver"));
		Assert.False(Active("Panel_Game_Result/Group_Title/Label_Title_StageClear"));
		// The round's totals are read here because closing the result moves them into the account.
		int score = PLAY.Score.Value, cells = PLAY.Cell.Value, breaks = PLAY.Breaks.Value;
		Assert.Contains("Group_Score/Label_Score: " + Number(score), Player.Screen());

		CloseResult();
		Assert.Equal(score, ACCOUNT.Score.Value);
		// A new account holds 3000 cells; the round's cells are added, plus 500 when the score
		// reaches 1000: a score of 1200 with 40 cells gives 3540.
		Assert.Equal(3000 + cells + (score >= 1000 ? 500 : 0), ACCOUNT.Cell.Value);
		Assert.Equal(1 + breaks, ACCOUNT.BreakCount.Value);
		// Game over opens no stage and stores a record of 0 at (0, 2).
		Assert.Equal(2, ACCOUNT.StageId.Value);
		Assert.Equal(0, ACCOUNT.GetStageRecord(0, 2));
		Assert.True(Game.Visible<UIPanel_Lobby_SelectStage>());
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ARoundToAClearRecordsItsRankAndOpensTheNextStage()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		ACCOUNT.BreakCount.Base = 1;
		Game.EnterRound(1);
		// Attack stays pressed while steering and is released once the sector clear panel shows.
		Game.Do("touch " + Hud + "Group_Input/Button_Attack press");
		Steer(() => Game.Visible<Panel_Game_SectorClear>());
		Game.Do("touch " + Hud + "Group_Input/Button_Attack release");
		int miss = PLAY.Mistakes.Value;
		// Rank from mistakes: 0 gives 4, 1 gives 3, 2 or 3 give 2, 4 or 5 give 1, more give 0.
		int rank = miss == 0 ? 4 : miss <= 1 ? 3 : miss <= 3 ? 2 : miss <= 5 ? 1 : 0;
		// Share of the full clear bonus per rank, from 0.1 at rank 0 up to 1 at rank 4; rank 2
		// gives 0.5.
		float share = new float[] { 0.1f, 0.25f, 0.5f, 0.75f, 1f }[rank];
		// A rank of 0 fails here with the mistake count in the message, which also keeps the
		// sprite lookup below off its empty entry.
		Assert.True(rank > 0, "mistakes " + miss);
		Assert.Equal(rank, PLAY.clear_rank);
		int score = PLAY.Score.Value, cells = PLAY.Cell.Value;

		Game.RunUntil(() => Game.Visible<Panel_Game_Result>());
		// Bonuses are 1000 and 200 times the share, truncated: rank 1 gives + 250 score and + 50
		// cells, rank 4 gives + 1,000 and + 200.
		Assert.Contains("Group_Info/Label_Score_Bonus: + " + Number((int)(1000 * share)), Player.Screen());
		Assert.Contains("Group_Info/Label_Cell_Bonus: + " + (int)(200 * share), Player.Screen());
		// The bonus is already in the round's totals once the result panel shows.
		Assert.Equal(score + (int)(1000 * share), PLAY.Score.Value);
		Assert.Equal(cells + (int)(200 * share), PLAY.Cell.Value);
		Assert.True(Active("Panel_Game_Result/Group_Title/Label_Title_StageClear"));
		score = PLAY.Score.Value;

		CloseResult();
		Assert.Equal(score, ACCOUNT.Score.Value);
		Assert.Equal(rank, ACCOUNT.GetStageRecord(0, 1));
		Assert.Equal(2, ACCOUNT.StageId.Value);
		Assert.True(Game.Visible<UIPanel_Lobby_SelectStage>());
		Assert.Contains("ListItem_Stage/Group_Info/Label_Caption: 2", Player.Screen());
		Assert.Contains("Sprite_Clear/Sprite_Rank [" + new[] { "", "Rank_B", "Rank_A", "Rank_S", "Rank_Perfect" }[rank] + "]", Player.Screen());
		// After Game.Start the rank record and the opened stage 2 still hold, so they outlive the
		// restart.
		Game.Start();
		Assert.Equal(rank, ACCOUNT.GetStageRecord(0, 1));
		Assert.Equal(2, ACCOUNT.StageId.Value);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void PauseStopsTheRoundAndQuitAddsNothing()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		ACCOUNT.BreakCount.Base = 1;
		// Record count before the round, compared after quitting to show no record was added.
		int records = ACCOUNT.Record_Stages[0].Count;
		Game.EnterRound(1);
		Game.Do("touch " + Hud + "Group_Input/Button_Attack press");
		// Steers with attack held until the first points, so there is round state that a quit
		// could settle.
		Steer(() => PLAY.Score.Value > 0);
		Game.Do("touch " + Hud + "Group_Input/Button_Attack release", "key Escape", "run 1");
		Assert.True(Game.Visible<Panel_Game_Pause>());
		float progress = STAGE.ProgressRatio;
		// Thirty paused frames leave the progress ratio unchanged; after closing the pause it
		// moves on.
		Player.Run(30);
		Assert.Equal(progress, STAGE.ProgressRatio);
		Game.Do("press Panel_Game_Pause OnButtonClose", "run 30");
		Assert.False(Game.Visible<Panel_Game_Pause>());
		Assert.True(STAGE.ProgressRatio > progress);

		// The pause command opens the same panel and sets the time scale to 0.
		Game.Do("pause", "run 1");
		Assert.True(Game.Visible<Panel_Game_Pause>());
		Assert.Equal(0f, Time.timeScale);
		Game.Do("press Panel_Game_Pause OnQuit");
		Game.RunUntil(() => Host.CurrentScene == "Scene_Lobby");
		Player.Run(2);
		// Quitting restores the time scale and leaves the new account as it was: score 0, 3000
		// cells, the break count of 1 set above, no new stage record.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, ACCOUNT.Score.Value);
		Assert.Equal(3000, ACCOUNT.Cell.Value);
		Assert.Equal(1, ACCOUNT.BreakCount.Value);
		Assert.Equal(records, ACCOUNT.Record_Stages[0].Count);
		Assert.True(Game.Visible<UIPanel_Lobby_SelectStage>());
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void StagesOpenUpToTheAccountsDifficultyAndStage()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		ACCOUNT.Level.Base = 1;
		ACCOUNT.StageId.Base = 4;
		// Counts tiles whose collider is enabled, that is the tiles that react to a touch.
		Func<int> open = () => Host.FindAll<ListItem_Stage>().FindAll(t => t.collider.enabled).Count;
		Game.Do("press UIPanel_Lobby_Main OnButton_Play", "run 2", "press UIPanel_Lobby_SelectStage OnButton_Normal", "run 2");
		// Normal difficulty has all 30 tiles touchable; hard has 4, matching StageId 4.
		Assert.Equal(30, open());
		Game.Do("press UIPanel_Lobby_SelectStage OnButton_Hard", "run 2");
		Assert.Equal(4, open());
		Assert.True(Active("ListItem_Stage#5/Group_Locked"));
		// Touching the locked fifth tile opens no stage info.
		Game.Do("touch ListItem_Stage#5 click", "run 2");
		Assert.False(Game.Visible<UIPanel_Lobby_StageInfo>());

		// the difficulty above the account's level: locked, no tiles, no dragging
		Game.Do("press UIPanel_Lobby_SelectStage OnButton_Crazy", "run 2");
		Assert.Empty(Host.FindAll<ListItem_Stage>());
		Assert.True(Active("UIPanel_Lobby_SelectStage/Group_List/Group_Locked"));
		Assert.False(Player.FindPath("UIPanel_Lobby_SelectStage/Frame_Dragger").GetComponent<Collider>().enabled);
		Assert.Equal(errors, Host.Exceptions);
	}
}
