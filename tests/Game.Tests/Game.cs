using System;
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
		Start();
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

	public static T Panel<T>() where T : IPanel
	{
		return UI.GetPanel<T>();
	}

	public static bool Visible<T>() where T : IPanel
	{
		T panel = UI.GetPanel<T>();
		return panel != null && panel.IsVisible();
	}
}
