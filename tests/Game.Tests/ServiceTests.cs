/*
 * Exercises the lobby's services through the test host: the in-app purchase manager, backup and
 * restore of the save, the ad bonus, the Play Games connection and leaderboard, rate us, credits
 * and the intro. Most tests start in the lobby main panel through ToTheLobbyMain and compare
 * Host.Exceptions at the end. The ad bonus test instead runs the app twice with Game.RunExample on
 * one data folder, building each run's input from ARound's command list and parsing the returned
 * screen dumps with Cells and Reward.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>J13, J14, J18-J20: the shop, the ad bonus, Play services, backup and restore, rate us, credits, intro.</summary>
public class ServiceTests
{
	/// <summary>
	/// Makes a new account and dismisses the comment panel that a new account shows on lobby entry.
	/// </summary>
	static void ToTheLobbyMain()
	{
		Game.NewAccount();
		Game.Do("press Panel_Lobby_Comment OnOK", "run 2");
	}

	[Fact]
	public void AnUnpaidPurchaseAddsNothingAndAPaidOneAddsThePack()
	{
		int exceptions = Host.Exceptions;
		ToTheLobbyMain();
		Game.Do("press UIPanel_Lobby_Main OnButton_Shop", "run 2");
		Assert.Contains("ListItem_Shop_Cell/Label_Cells: x35,000", Player.Screen());

		// the second pack, unpaid: the wait overlay comes and goes, nothing is added
		Game.Do("press UIPanel_Lobby_Shop OnButton_Next", "press UIPanel_Lobby_Shop OnButton_Purchase", "run 1");
		Assert.False(Game.Visible<Panel_Wait>());
		Assert.False(Game.Visible<Panel_MessageBox>());
		Assert.Equal(3000, ACCOUNT.Cell.Value);

		// a second purchase while one is pending
		Game.Do("press UIPanel_Lobby_Shop OnButton_Purchase", "press UIPanel_Lobby_Shop OnButton_Purchase", "run 1");
		Assert.Contains(TEXT.Message["BILLING_FAILED"], Player.Screen());
		Game.Do("press Panel_MessageBox OnOK", "run 1");

		// With the next purchase made paid, the pack's 35,000 cells join the 3000: 38000.
		AndroidInAppPurchaseManager.instance.MakeNextPurchasePaid();
		Game.Do("press UIPanel_Lobby_Shop OnButton_Purchase", "run 2");
		Assert.Equal(38000, ACCOUNT.Cell.Value);
		// The screen dump joins a label's lines with " / "; the label holds the message, an empty
		// line and the cell count.
		Assert.Contains(TEXT.Message["BILLING_COMPLETE"].Replace("\n", " / ") + " /  / 35,000 cells", Player.Screen());
		// The inventory holds no purchase after the cells are credited, and the restart below
		// keeps 38000, so the pack is saved once and not credited again.
		Assert.Empty(AndroidInAppPurchaseManager.instance.inventory.purchases);
		Game.Start();
		Assert.Equal(38000, ACCOUNT.Cell.Value);
		Assert.Equal(exceptions, Host.Exceptions);
	}

	[Fact]
	public void BackupThenRestoreBringsAChangedAccountBack()
	{
		int exceptions = Host.Exceptions;
		ToTheLobbyMain();
		Game.Do("press UIPanel_Lobby_Main OnButton_Option", "run 2");
		Assert.Contains("Group_BackUp/Button_Restore", Player.Screen());

		// Restore before any backup has been made ends in the no-backup message.
		Game.Do("press UIPanel_Lobby_Option OnButton_Restore", "run 1", "press Panel_MessageBox OnYes", "run 1");
		Assert.Contains(TEXT.Message["RESTORE_FAILED_NOBACKUP"], Player.Screen());
		Game.Do("press Panel_MessageBox OnOK", "run 1");

		Game.Do("press UIPanel_Lobby_Option OnButton_Backup", "run 1", "press Panel_MessageBox OnYes", "run 1");
		Assert.Contains(TEXT.Message["BACKUP_SUCCESS"], Player.Screen());
		Game.Do("press Panel_MessageBox OnOK", "run 1");

		// The account is changed and saved after the backup, so a restore has something to undo.
		ACCOUNT.Cell.Base = 7;
		ACCOUNT.weapons["Laser"].level = 4;
		SAVE.Save();
		Game.Do("press UIPanel_Lobby_Option OnButton_Restore", "run 1", "press Panel_MessageBox OnYes", "run 2");
		Assert.Contains(TEXT.Message["RESTORE_SUCCESS"], Player.Screen());
		// Restore brings back the backed-up account: 3000 cells and Laser level 0, and both
		// survive a restart.
		Assert.Equal(3000, ACCOUNT.Cell.Value);
		Assert.Equal(0, ACCOUNT.weapons["Laser"].level);
		Game.Start();
		Assert.Equal(3000, ACCOUNT.Cell.Value);
		Assert.Equal(exceptions, Host.Exceptions);
	}

	/// <summary>A round of the first stage from the lobby, fired through, to the lobby again.</summary>
	static string[] ARound()
	{
		List<string> commands = new List<string> { "press UIPanel_Lobby_Main OnButton_Play", "run 2", "touch ListItem_Stage#1 click", "run 2",
			"press UIPanel_Lobby_StageInfo OnButton_Play", "run 250" };
		// Eight Next presses page through the guide, as the account has no breaks yet.
		for (int i = 0; i < 8; ++i)
			commands.Add("press Panel_Guide_Play OnButton_Next");
		// Attack is held for 4000 frames, then the result and stage select are closed and the
		// lobby is dumped with "screen".
		commands.AddRange(new[] { "run 1", "touch UIPanel_Game_Main/Group_Input/Button_Attack press", "run 4000",
			"press Panel_Game_Result OnButtonClose", "run 60", "press UIPanel_Lobby_SelectStage OnButtonClose", "run 30", "screen" });
		return commands.ToArray();
	}

	[Fact]
	public void TheAdBonusAfterARoundIsSavedAndComesOnceARun()
	{
		// A fresh folder under Game.Data is shared by the two runs below and by no other test.
		string[] data = { Path.Combine(Game.Data, "ads-" + Guid.NewGuid().ToString("N")) };
		List<string> commands = new List<string> { "run 90", "press Panel_Lobby_Comment OnOK" };
		commands.AddRange(ARound());
		commands.AddRange(new[] { "press Panel_AdsBonus OnButton_ShowAds", "run 2", "screen", "quit" });
		// Each dump lists visible panels under "[name]" lines; splitting at the lobby main header
		// gives screens[1] after the round and screens[2] after the ad.
		string[] screens = Game.RunExample(data, commands.ToArray()).Split("[UIPanel_Lobby_Main]");
		int cells = Cells(screens[2]);
		// Reward gives 0 when the ad panel is missing, in which case the cells must be unchanged.
		Assert.Equal(Cells(screens[1]) + Reward(screens[1], "Panel_AdsBonus"), cells);

		// the next run of the app starts with the bonus (and the mission reward of its lobby entry), and offers it once
		commands = new List<string> { "run 90", "screen" };
		commands.AddRange(ARound());
		commands.AddRange(ARound());
		// Here screens[1] is the first lobby entry, screens[2] the lobby after the first round and
		// screens[3] after the second.
		screens = Game.RunExample(data, commands.ToArray()).Split("[UIPanel_Lobby_Main]");
		Assert.Equal(cells + Reward(screens[1], "Panel_MissionReward"), Cells(screens[1]));
		Assert.Contains("[Panel_AdsBonus]", screens[2]);
		Assert.DoesNotContain("[Panel_AdsBonus]", screens[3]);
	}

	static int Cells(string screen)
	{
		// Reads the lobby cell label and drops its commas: "38,000" gives 38000; a missing label
		// leaves an empty group, and int.Parse throws a FormatException.
		return int.Parse(Regex.Match(screen, @"Group/Group_Cell/Label_Value: ([\d,]+)").Groups[1].Value.Replace(",", ""));
	}

	/// <summary>The reward that a panel on the screen shows, 0 if it is not there.</summary>
	static int Reward(string screen, string panel)
	{
		// Finds the panel's "[name]" header, then the lazy (  .*\n)*? skips its indented lines up
		// to the nearest reward line; the two-space indent keeps the match inside that panel.
		Match reward = Regex.Match(screen, @"\[" + panel + @"\]\n(  .*\n)*?  _Group/Label_Reward: x([\d,]+)");
		return reward.Success ? int.Parse(reward.Groups[2].Value.Replace(",", "")) : 0;
	}

	[Fact]
	public void SignInAndOutAndTheLeaderboard()
	{
		int exceptions = Host.Exceptions;
		ToTheLobbyMain();
		// The signed-in name on the card is the machine's user name.
		string card = "Group/Group_Service/Group_Connected/Label_Name: " + Environment.UserName;
		Assert.Contains(card, Player.Screen());
		Assert.Contains("is_connected_googleplay=\"true\"", File.ReadAllText(Path.Combine(Game.Data, "option.xml")));

		// Toggling the connection off hides the card and the backup group; toggling again brings
		// both back.
		Game.Do("press UIPanel_Lobby_Main OnButton_Option", "run 2", "press UIPanel_Lobby_Option OnButton_GooglePlayGameService_ToggleConnect", "run 2");
		Assert.Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.state);
		Assert.DoesNotContain(card, Player.Screen());
		Assert.DoesNotContain("Group_BackUp", Player.Screen());
		Game.Do("press UIPanel_Lobby_Option OnButton_GooglePlayGameService_ToggleConnect", "run 2");
		Assert.Contains(card, Player.Screen());
		Assert.Contains("Group_BackUp", Player.Screen());

		// the score goes to the leaderboard on the next lobby entry while connected
		ACCOUNT.Score.Base = 1234;
		SAVE.Save();
		PLAY.is_cancel_play = false;
		Game.Start();
		Assert.Contains("score YOUR_LEADERBOARD_ID 1234", File.ReadAllText(Path.Combine(Game.Data, "PlayGames", "board.txt")));

		// the achievements that the file holds as unlocked are shown
		MANAGER.UnlockAchieve("ACHIEVEMENT_1");
		// Console output is captured only around the achievements press, so the log holds just
		// what that press writes.
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		Game.Do("press Lobby_Group_Service OnButton_GooglePlayGameService_ShowAchieve");
		Console.SetOut(console);
		Assert.Contains("Achievements: ACHIEVEMENT_1", log.ToString());
		Assert.Equal(exceptions, Host.Exceptions);
	}

	[Fact]
	public void RateUsCreditsAndTheIntroThatReloadsTheLobby()
	{
		int exceptions = Host.Exceptions;
		ToTheLobbyMain();
		Game.Do("press UIPanel_Lobby_Main OnButton_Option", "run 2", "press UIPanel_Lobby_Option OnButton_Rating");
		// GameObject.Find returns only active objects, so the rate us popup exists and is active
		// right after the press.
		Assert.NotNull(GameObject.Find("AndroidRateUsPopUp"));
		Game.Do("run 2", "press UIPanel_Lobby_Option OnButton_Credit", "run 2");
		Assert.True(Game.Visible<UIPanel_Lobby_Credit>());

		// Unity's overloaded == reports a destroyed object as null, so the later check shows this
		// lobby panel was destroyed and a new one took its place.
		UIPanel_Lobby_Main lobby = UI.GetPanel<UIPanel_Lobby_Main>();
		Game.Do("press UIPanel_Lobby_Credit OnButtonClose", "press UIPanel_Lobby_Option OnButton_Intro", "run 2");
		Assert.Contains("Group_Score/Label_Score: 0", Player.Screen());
		Game.Do("press Panel_Intro OnButtonClose", "run 15");
		Assert.True(lobby == null);
		Assert.True(Game.Visible<UIPanel_Lobby_Main>());
		// no round was played, so none is settled: no score is submitted
		Assert.False(File.Exists(Path.Combine(Game.Data, "PlayGames", "board.txt")));
		Assert.Equal(exceptions, Host.Exceptions);
	}
}
