/*
 * Checks the lobby's main page, mission rewards given on entry, and the upgrades and purchases
 * paid in cells, through Player commands, ACCOUNT values, screen text and the active state of
 * named objects. Most tests build an account with Game.Account and open a popup with Game.Open.
 * They confirm through Panel_ConfirmBuy and end with Game.Start to read the result back from the
 * save. Prices come out of the cell counts: 20,000 cells before an upgrade and 15,900 after means
 * it cost 4,100.
 */
using UnityEngine;
using Xunit;

/// <summary>J4-J11: the lobby's main page, mission reward and the upgrades and purchases with cells.</summary>
public class LobbyTests
{
	/// <summary>
	/// The message box text shown when a price is more than the cells the account holds.
	/// </summary>
	const string NoCells = "Label_Message: Not enough cells.";

	/// <summary>
	/// A horizontal drag by dx between press and release, then 20 frames for the page to settle; a
	/// negative dx turns to the next page.
	/// </summary>
	static void Swipe(string page, int dx)
	{
		string path = "UIPanel_Lobby_Main/" + page;
		Game.Do("touch " + path + " press", "touch " + path + " drag " + dx + " 0", "touch " + path + " release", "run 20");
	}

	/// <summary>
	/// activeSelf is the object's own flag, not whether its parents are active too.
	/// </summary>
	static bool Active(string path)
	{
		return Player.FindPath(path).activeSelf;
	}

	[Fact]
	public void MainPageShowsTheAccountAndSwitchesPages()
	{
		// Score 10,000 and 7,500 cells; the screen prints both with thousands separators.
		Game.Account(10000, 7500);
		int errors = Host.Exceptions;
		string screen = Player.Screen();
		Assert.Contains("Group/Group_Cell/Label_Value: 7,500", screen);
		Assert.Contains("Group/Group_Score/Label_Value: 10,000", screen);
		Assert.Contains("Group_Weapon/Slot_1/Name: Particle Gun", screen);
		Assert.Contains("Group_OverPower/Label_Value: 150%", screen);
		Assert.True(Active("UIPanel_Lobby_Main/Group_Mission"));

		// "run 1" stands in for the popup command, so only the page moves. Two pages forward shows
		// Equip_Weapon and hides Group_Mission.
		Game.Open(2, "run 1");
		Assert.True(Active("UIPanel_Lobby_Main/Equip_Weapon"));
		Assert.False(Active("UIPanel_Lobby_Main/Group_Mission"));
		// Three back from the weapon page lands on the booster page, the same page Open(-1)
		// reaches from the mission page.
		Game.Open(-3, "run 1");
		Assert.True(Active("UIPanel_Lobby_Main/Equip_Booster"));

		// a swipe past 30 units turns the page, a shorter one springs back
		Swipe("Equip_Booster", -20);
		Assert.True(Active("UIPanel_Lobby_Main/Equip_Booster"));
		// A short swipe springs back: the page stays and its x position returns to 0.
		Assert.Equal(0f, Player.FindPath("UIPanel_Lobby_Main/Equip_Booster").transform.localPosition.x);
		// A 50-unit swipe to the left turns from the booster page to the next one, the mission
		// page.
		Swipe("Equip_Booster", -50);
		Assert.True(Active("UIPanel_Lobby_Main/Group_Mission"));
		Assert.False(Active("UIPanel_Lobby_Main/Equip_Booster"));
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AMissionIsRewardedOnLobbyEntryOneAtATime()
	{
		// A new account with score 3,500 saved, so rewards start from the first mission.
		Game.NewAccount();
		ACCOUNT.Score.Base = 3500;
		SAVE.Save();
		Game.Start();
		int errors = Host.Exceptions;
		// Entry paid the first mission's 500 cells (3,500 cells now), set MissionId to 2 and shows
		// the next objective, 3,000.
		Assert.True(Game.Visible<Panel_MissionReward>());
		Assert.Contains("_Group/Label_Reward: x500", Player.Screen());
		Assert.Contains("Group_Mission/Group_Objective/Label_Objective_Value: 3,000", Player.Screen());
		Assert.Equal(3500, ACCOUNT.Cell.Value);
		Assert.Equal(2, ACCOUNT.MissionId.Value);

		// One reward per entry: the second entry pays 1,000 (4,500 cells), and the third pays
		// nothing and leaves MissionId at 3.
		Game.Start();
		Assert.Contains("_Group/Label_Reward: x1,000", Player.Screen());
		Assert.Equal(4500, ACCOUNT.Cell.Value);
		Game.Start();
		Assert.False(Game.Visible<Panel_MissionReward>());
		Assert.Equal(3, ACCOUNT.MissionId.Value);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void BodyUpgradePromotesToTheNextBody()
	{
		// Power at 3 and the other three properties at 2, so one power upgrade reaches the next
		// body.
		Game.Account(0, 20000, () => { ACCOUNT.power_level.Base = 3; ACCOUNT.armor_level.Base = ACCOUNT.battery_level.Base = ACCOUNT.energy_level.Base = 2; });
		int errors = Host.Exceptions;
		Game.Open(1, "press Lobby_Equip_Body OnButton_Popup_Body");
		// Property 1 is Damage, shown going from 115% to 120%.
		Game.Do("press ListItem_Body_Property#1 OnButton_Upgrade", "run 1");
		Assert.Contains("Label_Message: Upgrade Damage? / 115% -> 120%", Player.Screen());
		Game.Do("press Panel_ConfirmBuy OnYes", "run 2");
		Assert.Equal(4, ACCOUNT.power_level.Value);
		// The upgrade cost 20,000 - 15,900 = 4,100 cells. Body id 1 is Breaker Mk.II, and the
		// Power value reads 130%.
		Assert.Equal(15900, ACCOUNT.Cell.Value);
		Assert.Equal(1, PLAYER.body_info.id);
		string screen = Player.Screen();
		Assert.Contains("Group_Model/Label_Class: Breaker Mk.II", screen);
		Assert.Contains("Group_List/Power/Label_Value: 130%", screen);
		Assert.Contains("Group_Bottom/Group_Cell/Label_Value: 15,900", screen);

		// The detail view names the body after this one, Mk.III.
		Game.Do("press UIPanel_Lobby_Body OnButton_MoreDetail", "run 2");
		Assert.Contains("Group_Next/Label_Class: Breaker Mk.III", Player.Screen());
		// an upgrade that keeps the body keeps the model
		Object_Breaker model = SCENE.player;
		Game.Do("press ListItem_Body_Property#2 OnButton_Upgrade", "run 1", "press Panel_ConfirmBuy OnYes", "run 2");
		Assert.Equal(3, ACCOUNT.armor_level.Value);
		Assert.Same(model, SCENE.player);
		Assert.Equal(errors, Host.Exceptions);
		Game.Start();
		Assert.Equal(4, ACCOUNT.power_level.Value);
	}

	[Fact]
	public void BodyUpgradeChecks()
	{
		// Power already at level 10 and only 400 cells.
		Game.Account(0, 400, () => ACCOUNT.power_level.Base = 10);
		int errors = Host.Exceptions;
		Game.Open(1, "press Lobby_Equip_Body OnButton_Popup_Body");
		// Armor's upgrade checks cells on the press itself: the message box shows and no confirm
		// dialog opens.
		Game.Do("press ListItem_Body_Property#2 OnButton_Upgrade", "run 1");
		Assert.Contains(NoCells, Player.Screen());
		Assert.False(Game.Visible<Panel_ConfirmBuy>());
		Game.Do("press Panel_MessageBox OnOK", "run 1");

		// With cells enough, Power at level 10 shows the max label instead of its button, and
		// pressing it opens nothing.
		ACCOUNT.Cell.Base = 20000;
		Assert.False(Active("UIPanel_Lobby_Body/Group_List/Power/Button_Upgrade"));
		Assert.True(Active("UIPanel_Lobby_Body/Group_List/Power/Label_Max_Level"));
		Game.Do("press ListItem_Body_Property#1 OnButton_Upgrade", "run 1");
		Assert.False(Game.Visible<Panel_ConfirmBuy>());

		// NO leaves everything unchanged. Cells are then cut to 100 while the confirm is open, so
		// YES checks again and refuses: armor stays 0, cells stay 100.
		Game.Do("press ListItem_Body_Property#2 OnButton_Upgrade", "run 1", "press Panel_ConfirmBuy OnNo", "run 1");
		Game.Do("press ListItem_Body_Property#2 OnButton_Upgrade", "run 1");
		ACCOUNT.Cell.Base = 100;
		Game.Do("press Panel_ConfirmBuy OnYes", "run 1");
		Assert.Equal(0, ACCOUNT.armor_level.Value);
		Assert.Equal(100, ACCOUNT.Cell.Value);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void OverpowerAndCriticalAreUpgraded()
	{
		// A new account hides Group_OverPower, while the account below, with score 10,000, shows
		// it.
		Game.NewAccount();
		Assert.False(Active("UIPanel_Lobby_Main/Group_OverPower"));
		Game.Account(10000, 7500);
		int errors = Host.Exceptions;
		Game.Do("press UIPanel_Lobby_Main OnButton_OverPower", "run 1");
		Assert.Contains("Label_Message: Upgrade Over Power? / Damage 150% -> 160%", Player.Screen());
		// Over Power level 0 to 1 costs 3,000 cells (7,500 to 4,500) and moves the label from 150%
		// to 160%.
		Game.Do("press Panel_ConfirmBuy OnYes", "run 2");
		Assert.Equal(1, ACCOUNT.overpower_level.Value);
		Assert.Equal(4500, ACCOUNT.Cell.Value);
		Assert.Contains("Group_OverPower/Label_Value: 160%", Player.Screen());

		Game.Do("press UIPanel_Lobby_Main OnButton_Critical", "run 1", "press Panel_ConfirmBuy OnNo", "run 1");
		Assert.Equal(0, ACCOUNT.critical_level.Value);
		// Critical also costs 3,000 here: 4,500 to 1,500.
		Game.Do("press UIPanel_Lobby_Main OnButton_Critical", "run 1", "press Panel_ConfirmBuy OnYes", "run 1");
		Assert.Equal(1500, ACCOUNT.Cell.Value);
		// cells are checked only after YES
		Game.Do("press UIPanel_Lobby_Main OnButton_OverPower", "run 1", "press Panel_ConfirmBuy OnYes", "run 1");
		Assert.Contains(NoCells, Player.Screen());
		Assert.Equal(1, ACCOUNT.overpower_level.Value);
		Game.Do("press Panel_MessageBox OnOK", "run 1");
		// Critical at level 10 shows the UpgradeCompleted message instead of a confirm.
		ACCOUNT.critical_level.Base = 10;
		Game.Do("press UIPanel_Lobby_Main OnButton_Critical", "run 1");
		Assert.Contains("Label_Message: " + TEXT.Message["UpgradeCompleted"], Player.Screen());
		Assert.False(Game.Visible<Panel_ConfirmBuy>());
		Assert.Equal(errors, Host.Exceptions);
		// The in-memory level 10 was never saved, so the restart reads back the purchased level 1.
		Game.Start();
		Assert.Equal(1, ACCOUNT.critical_level.Value);
	}

	[Fact]
	public void WeaponsAreBoughtAndUpgraded()
	{
		Game.Account(0, 20000);
		int errors = Host.Exceptions;
		Game.Open(2, "press Lobby_Equip_Weapon OnButton_Popup_Weapons");
		Game.Do("press ListItem_Weapon#2 OnButton_Buy", "run 1");
		Assert.Contains("Label_Message: Buy Plasma Cannon?", Player.Screen());
		// Buying Plazma and upgrading Particle from 1 to 2 cost 5,300 together (20,000 to 14,700).
		Game.Do("press Panel_ConfirmBuy OnYes", "run 1", "press ListItem_Weapon#1 OnButton_Upgrade", "run 1", "press Panel_ConfirmBuy OnYes", "run 2");
		Assert.Equal(1, ACCOUNT.weapons["Plazma"].level);
		Assert.Equal(2, ACCOUNT.weapons["Particle"].level);
		Assert.Contains("Group_Bottom/Group_Cell/Label_Value: 14,700", Player.Screen());
		Assert.Equal(errors, Host.Exceptions);
		Game.Start();
		Assert.Equal(1, ACCOUNT.weapons["Plazma"].level);
		Assert.Equal(14700, ACCOUNT.Cell.Value);
	}

	[Fact]
	public void WeaponChecks()
	{
		// Blade at level 10 gives item 6 a maxed weapon, and 3,000 cells are too few for item 2.
		Game.Account(0, 3000, () => ACCOUNT.weapons["Blade"].level = 10);
		int errors = Host.Exceptions;
		Game.Open(2, "press Lobby_Equip_Weapon OnButton_Popup_Weapons");
		// Laser needs two weapon slots
		Assert.False(Active("ListItem_Weapon#3/Group_Button/Button_Buy"));
		Assert.True(Active("ListItem_Weapon#3/Group_Button/Group_Locked"));
		Game.Do("press ListItem_Weapon#2 OnButton_Buy", "run 1");
		Assert.Contains(NoCells, Player.Screen());
		Game.Do("press Panel_MessageBox OnOK", "run 1", "press ListItem_Weapon#1 OnButton_Upgrade", "run 1", "press Panel_ConfirmBuy OnNo", "run 1");
		Assert.Equal(1, ACCOUNT.weapons["Particle"].level);
		Assert.Equal(0, ACCOUNT.weapons["Plazma"].level);
		// Item 6 is Blade at level 10: a max label instead of the upgrade button.
		Assert.False(Active("ListItem_Weapon#6/Group_Button/Button_Upgrade"));
		Assert.True(Active("ListItem_Weapon#6/Group_Button/Label_MaxLevel"));
		// Neither an upgrade press on a maxed weapon nor a buy press on the owned Particle opens a
		// confirm, and no cells are spent.
		Game.Do("press ListItem_Weapon#6 OnButton_Upgrade", "run 1", "press ListItem_Weapon#1 OnButton_Buy", "run 1");
		Assert.False(Game.Visible<Panel_ConfirmBuy>());
		Assert.Equal(3000, ACCOUNT.Cell.Value);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AWeaponAddOnIsInstalled()
	{
		// Particle at level 3 and 5,000 cells: enough for the first add-on, not for the second.
		Game.Account(0, 5000, () => ACCOUNT.weapons["Particle"].level = 3);
		int errors = Host.Exceptions;
		Game.Open(2, "press Lobby_Equip_Weapon OnButton_Popup_Weapons");
		// the second add-on needs level 6: unknown, and its icon takes no touch
		Assert.False(Player.FindPath("ListItem_Weapon#1/Group_AddOn/Button_Addon_2").GetComponent<Collider>().enabled);
		// The press still opens the detail panel, which names the add-on Unknown.
		Game.Do("press ListItem_Weapon#1 OnButton_Addon_2", "run 2");
		Assert.Contains("_Group/Label_Name: Unknown", Player.Screen());
		Game.Do("press ListItem_Weapon#1 OnButton_Addon_1", "run 1", "press Panel_Detail_AddOn OnButton_Buy", "run 1");
		Assert.Contains("Label_Message: Install Bounce?", Player.Screen());
		Game.Do("press Panel_ConfirmBuy OnYes", "run 2");
		// Add-on 1 installed in the first add-on slot for 2,000 cells (5,000 to 3,000). The main
		// page's weapon slot shows its icon.
		Assert.Equal(1, ACCOUNT.weapons["Particle"].addons[0]);
		Assert.Equal(3000, ACCOUNT.Cell.Value);
		Assert.True(Active("Panel_Detail_AddOn/_Group/Group_Known/Label_Have"));
		Assert.Contains("Equip_Weapon/Group_Weapon/Slot_1/Group_AddOn/Button_Addon_1 [AddOn_Particle_Bounce_On]", Player.Screen());

		// Level 6 makes the second add-on known, but 3,000 cells cannot pay for it.
		ACCOUNT.weapons["Particle"].level = 6;
		Game.Do("press ListItem_Weapon#1 OnButton_Addon_2", "run 1", "press Panel_Detail_AddOn OnButton_Buy", "run 1");
		Assert.Contains(NoCells, Player.Screen());
		Assert.Equal(0, ACCOUNT.weapons["Particle"].addons[1]);
		Assert.Equal(errors, Host.Exceptions);
		Game.Start();
		Assert.Equal(1, ACCOUNT.weapons["Particle"].addons[0]);
	}

	[Fact]
	public void DronesAreBoughtAndUpgraded()
	{
		// A new account sees drone item 1 locked, with no buy button.
		Game.NewAccount();
		Game.Open(-2, "press Lobby_Equip_Drone OnButton_Popup_Drones");
		Assert.True(Active("ListItem_Drone#1/Group_Locked"));
		Assert.False(Active("ListItem_Drone#1/Group_Button/Button_Buy"));
		// Stalker at level 10 gives item 6 a maxed drone for the check below.
		Game.Account(30000, 20000, () => ACCOUNT.drones["Stalker"].level = 10);
		int errors = Host.Exceptions;
		Game.Open(-2, "press Lobby_Equip_Drone OnButton_Popup_Drones");
		// Buying Battery and upgrading it to level 2 cost 6,000 together (20,000 to 14,000).
		Game.Do("press ListItem_Drone#1 OnButton_Buy", "run 1", "press Panel_ConfirmBuy OnYes", "run 1",
			"press ListItem_Drone#1 OnButton_Upgrade", "run 1");
		Assert.Contains("Label_Message: Upgrade the drone? / Extra battery 20 -> 25", Player.Screen());
		Game.Do("press Panel_ConfirmBuy OnYes", "run 2");
		Assert.Equal(2, ACCOUNT.drones["Battery"].level);
		Assert.Equal(14000, ACCOUNT.Cell.Value);
		Assert.Contains("Group_Bottom/Group_Cell/Label_Value: 14,000", Player.Screen());

		// Photon costs more than the 14,000 left, so its level stays 0.
		Game.Do("press ListItem_Drone#5 OnButton_Buy", "run 1");
		Assert.Contains(NoCells, Player.Screen());
		Assert.Equal(0, ACCOUNT.drones["Photon"].level);
		Assert.False(Active("ListItem_Drone#6/Group_Button/Button_Upgrade"));
		Assert.Equal(errors, Host.Exceptions);
		Game.Start();
		Assert.Equal(2, ACCOUNT.drones["Battery"].level);
	}

	[Fact]
	public void BoosterChargesAreBought()
	{
		// A new account sees booster item 1 locked, with no buy button.
		Game.NewAccount();
		Game.Open(-1, "press Lobby_Equip_Booster OnButton_Popup_Boosters");
		Assert.True(Active("ListItem_Booster#1/Group_Locked"));
		Assert.False(Active("ListItem_Booster#1/Button_Buy"));
		Game.Account(10000, 700);
		int errors = Host.Exceptions;
		Game.Open(-1, "press Lobby_Equip_Booster OnButton_Popup_Boosters");
		// Each press buys one Battery charge with no confirm dialog: two presses give a count of 2
		// and take 700 cells down to 100.
		Game.Do("press ListItem_Booster#1 OnButton_Buy", "run 1", "press ListItem_Booster#1 OnButton_Buy", "run 1");
		Assert.Equal(2, ACCOUNT.boosters["Battery"].count);
		Assert.Contains("ListItem_Booster/Label_Count: x2", Player.Screen());
		// Energy costs more than the 100 cells left.
		Game.Do("press ListItem_Booster#2 OnButton_Buy", "run 1");
		Assert.Contains(NoCells, Player.Screen());
		Assert.Equal(0, ACCOUNT.boosters["Energy"].count);
		Assert.Equal(100, ACCOUNT.Cell.Value);
		Assert.Equal(errors, Host.Exceptions);
		Game.Start();
		Assert.Equal(2, ACCOUNT.boosters["Battery"].count);
	}
}
