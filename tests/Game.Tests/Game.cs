using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started as the example starts it, in this process, with one temporary data folder.</summary>
static class Game
{
	public static readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	static Game()
	{
		Directory.CreateDirectory(Data);
		Host.PersistentDataPath = Data;
	}

	/// <summary>The title scene with the data folder as it is, then frames until the lobby has settled.</summary>
	public static void Start()
	{
		Time.timeScale = 1;
		Host.QuitRequested = false;
		Player.Start(Data);
		RunUntil(() => Host.CurrentScene == "Scene_Lobby");
		Player.Run(5);
	}

	/// <summary>A new account in the lobby: no save file, and the loadout of a new run of the app.</summary>
	public static void NewAccount()
	{
		Directory.Delete(Data, true);
		Directory.CreateDirectory(Data);
		Array.Clear(PLAYER.weapons, 0, PLAYER.weapons.Length);
		Array.Clear(PLAYER.drones, 0, PLAYER.drones.Length);
		Array.Clear(PLAYER.boosters, 0, PLAYER.boosters.Length);
		// no round played yet (a test may have left one unsettled), Normal selected
		PLAY.is_played = false;
		PLAY.is_cancel_play = true;
		ACCOUNT.selected_level = 0;
		Start();
	}

	/// <summary>A saved account with that score and cells (no mission left to reward), entered from the title.</summary>
	public static void Account(int score, int cells, Action more = null)
	{
		NewAccount();
		ACCOUNT.Score.Base = score;
		ACCOUNT.Cell.Base = cells;
		ACCOUNT.MissionId.Base = 21;
		if (more != null)
			more();
		SAVE.Save();
		Start();
	}

	/// <summary>Moves the main page n times (next, or previous when n &lt; 0), then does the command (a popup button).</summary>
	public static void Open(int n, string press)
	{
		for (int i = 0; i < Math.Abs(n); ++i)
			Do("press UIPanel_Lobby_Main OnButton_Move_" + (n > 0 ? "Next" : "Prev"), "run 20");
		Do(press, "run 2");
	}

	/// <summary>Every stage of every difficulty open, as for an account that has cleared them.</summary>
	public static void OpenAllStages()
	{
		ACCOUNT.Level.Base = (int)CFG.Account_Level.Infection;
		ACCOUNT.StageId.Base = 30;
	}

	/// <summary>From the lobby into the play phase of a round: stage select, the difficulty, the stage's tile (the
	/// N-th in the list is stage N), the stage info's play button, then the play guide paged through if it shows.</summary>
	public static void EnterRound(int stageId, string difficulty = "Normal")
	{
		Do("press UIPanel_Lobby_Main OnButton_Play", "run 2", "press UIPanel_Lobby_SelectStage OnButton_" + difficulty, "run 2",
			"touch ListItem_Stage#" + stageId + " click", "run 2", "press UIPanel_Lobby_StageInfo OnButton_Play");
		// PLAY.phase is static: it still holds the last round's phase until the new scene's first frame starts it.
		RunUntil(() => Host.CurrentScene == "Scene_Play");
		Player.Run(1);
		RunUntil(() => PLAY.phase == PLAY.PHASE.PLAY);
		while (Visible<Panel_Guide_Play>())
			Do("press Panel_Guide_Play OnButton_Next", "run 1");
	}

	/// <summary>The example in a process of its own (a run of the app) with these arguments (null: a new data folder),
	/// fed these commands; what it printed.</summary>
	public static string RunExample(string[] args, params string[] commands)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet");
		start.ArgumentList.Add(typeof(Player).Assembly.Location);
		foreach (string arg in args ?? new[] { Path.Combine(Data, "run-" + Guid.NewGuid().ToString("N")) })
			start.ArgumentList.Add(arg);
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		using (Process process = Process.Start(start))
		{
			process.StandardInput.Write(string.Join("\n", commands) + "\n");
			process.StandardInput.Close();
			string output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(120000));
			Assert.Equal(0, process.ExitCode);
			return output;
		}
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Player.Execute(command);
	}

	public static void RunUntil(Func<bool> condition, int frames = 9000)
	{
		for (int i = 0; i < frames; ++i)
		{
			if (condition())
				return;
			Player.Run(1);
		}
		Assert.Fail("not reached in " + frames + " frames");
	}

	public static bool Visible<T>() where T : IPanel
	{
		T panel = UI.GetPanel<T>();
		return panel != null && panel.IsVisible();
	}
}
