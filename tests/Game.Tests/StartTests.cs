/*
 * Checks boot, the save file and account loading by starting the player on the test data folder.
 * The first test boots on an emptied folder; the others build an account with Game.NewAccount,
 * change or overwrite what SAVE writes, and restart with Game.Start to see what loads. The last
 * runs the app from other start scenes through Game.RunExample, each on its own data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J1-J3, J34: boot, title, account, lobby entry and the save file.</summary>
public class StartTests
{
	[Fact]
	public void TitleThenLobbyWithANewAccount()
	{
		// Removing and recreating the folder gives a first boot with no save or options.
		Directory.Delete(Game.Data, true);
		Directory.CreateDirectory(Game.Data);
		Player.Start(Game.Data);
		Player.Run(2);
		Assert.Contains("Label_Version: version 1.0.1", Player.Screen());

		Game.RunUntil(() => Host.CurrentScene == "Scene_Lobby");
		Player.Run(5);
		Assert.Equal(3000, ACCOUNT.Cell.Value);
		Assert.Equal("Particle", PLAYER.weapons[0].Info.key);
		Assert.True(File.Exists(Path.Combine(Game.Data, "_s1_")));
		Assert.True(File.Exists(Path.Combine(Game.Data, "option.xml")));
		Assert.Contains("Group/Group_Cell/Label_Value: 3,000", Player.Screen());
		Assert.True(Game.Visible<Panel_Lobby_Comment>());
	}

	[Fact]
	public void ASavedAccountLoadsAsItWasLeft()
	{
		Game.NewAccount();
		ACCOUNT.Cell.Base = 4321;
		ACCOUNT.weapons["Laser"].level = 3;
		ACCOUNT.weapons["Laser"].addons[1] = 1;
		PLAYER.weapons[0] = ACCOUNT.weapons["Laser"];
		// Stage ids 1 to 30 get record id % 4 + 1: stage 30 gets 30 % 4 + 1 = 3, read back at the
		// end.
		for (int id = 1; id <= 30; ++id)
			ACCOUNT.CheckStageRecord(0, id, id % 4 + 1);
		SAVE.Save();
		byte[] written = SAVE.GetData();
		Assert.True(SAVE.Load());
		// Only the written length is compared, so the loaded data must begin with the bytes that
		// were saved.
		Assert.Equal(written, SAVE.GetData()[..written.Length]);

		Game.Start();
		Assert.Equal(4321, ACCOUNT.Cell.Value);
		Assert.Equal(3, ACCOUNT.weapons["Laser"].level);
		Assert.Equal(1, ACCOUNT.weapons["Laser"].addons[1]);
		Assert.Equal("Laser", PLAYER.weapons[0].Info.key);
		Assert.Equal(3, ACCOUNT.GetStageRecord(0, 30));
	}

	[Fact]
	public void AnOlderSaveWithoutSomeKeysLoadsWithANewAccountsValuesForThem()
	{
		Game.NewAccount();
		int exceptions = Host.Exceptions;
		// A save holding only CELL: the keys it lacks load with a new account's values, such as
		// critical_level -1.
		FILE.Storage older = new FILE.Storage();
		older.SetNumber("CELL", 4321);
		older.Save("_s1_");

		Game.Start();
		Assert.Equal(4321, ACCOUNT.Cell.Value);
		Assert.Contains("Group_Record/Label_Break_Value: 0", Player.Screen());
		Assert.Contains("Group_Record/Label_Stage_Value: Vessel 1", Player.Screen());
		Assert.Equal(-1, ACCOUNT.critical_level.Value);
		Assert.Equal(exceptions, Host.Exceptions);
	}

	[Fact]
	public void AnUnreadableSaveGivesANewAccount()
	{
		Game.NewAccount();
		ACCOUNT.Cell.Base = 10;
		SAVE.Save();
		// Bytes that do not load replace the save, and the start falls back to a new account with
		// 3000 cells and the comment panel.
		File.WriteAllBytes(Path.Combine(Game.Data, "_s1_"), new byte[] { 9, 0, 0, 0, 1, 2, 3 });

		Game.Start();
		Assert.Equal(3000, ACCOUNT.Cell.Value);
		Assert.True(Game.Visible<Panel_Lobby_Comment>());
	}

	[Fact]
	public void AStartInAnotherSceneMakesTheTestAccount()
	{
		string play = Game.RunExample(new[] { Path.Combine(Game.Data, "tester-play"), "Scene_Play" }, "run 2", "screen");
		// Split length minus one counts the matches: three level-10 labels and two x8 counts.
		Assert.Equal(3, play.Split("/Label_Level: 10").Length - 1);
		Assert.Equal(2, play.Split("/Label_Count: x8").Length - 1);
		string lobby = Game.RunExample(new[] { Path.Combine(Game.Data, "tester-lobby"), "Scene_Lobby" }, "run 2", "press UIPanel_Lobby_Main OnButton_Play",
			"run 2", "screen");
		Assert.Contains("Group/Group_Score/Label_Value: 10,000,000", lobby);
		Assert.Contains("Group_Levels/Button_Crazy", lobby);
		Assert.DoesNotContain("Error:", play + lobby);
	}
}
