/*
 * Drives rounds of stage 2 with Game.Do scripts: key holds, touch press, drag and release on named
 * buttons, and runs of frames. After those steps, each test checks player state through PLAYER,
 * PLAY and SCENE, on-screen text through Player.Screen(), and live objects through Host.FindAll.
 * Every test first builds its loadout with Round, which sets up and saves an account, then starts
 * the game and enters round 2. Each test also records Host.Exceptions first and asserts at the end
 * that the count is unchanged, so an exception thrown during any frame fails the test even when
 * the other asserts pass.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J24-J28: steering, firing and weapons, overpower, drones and boosters, items, in a round of stage 2.</summary>
public class BattleTests
{
	/// <summary>
	/// Path prefix of the input buttons inside UIPanel_Game_Main; a button name and an action are
	/// appended to form a touch command.
	/// </summary>
	const string Input = "UIPanel_Game_Main/Group_Input/";

	/// <summary>A saved account that has played before (so no play guide) with every slot open and this loadout, in
	/// the play phase of stage 2.</summary>
	static void Round(string[] weapons, string[] drones = null, string[] boosters = null, int particleAddOn = -1)
	{
		Game.NewAccount();
		// The score that weapon slot 3 requires; the tests load up to three weapons, and
		// AWeaponSwitchedAwayWhileHeldEndsItsChargeOrAim needs all three.
		ACCOUNT.Score.Base = DEF.EQUIP.Weapon_Slot3_Requires;
		// A break count above zero keeps away the play guide that EnterFirstStage in DataTests has
		// to page through.
		ACCOUNT.BreakCount.Base = 1;
		ACCOUNT.StageId.Base = 2;
		// The default of -1 leaves every Particle add-on off; otherwise that index is set to 1 on
		// the account before the weapons are put in the player's slots.
		if (particleAddOn >= 0)
			ACCOUNT.weapons["Particle"].addons[particleAddOn] = 1;
		for (int i = 0; i < weapons.Length; ++i)
		{
			PLAYER.weapons[i] = ACCOUNT.weapons[weapons[i]];
			PLAYER.weapons[i].level = 3;
		}
		for (int i = 0; drones != null && i < drones.Length; ++i)
		{
			PLAYER.drones[i] = ACCOUNT.drones[drones[i]];
			PLAYER.drones[i].level = 1;
		}
		for (int i = 0; boosters != null && i < boosters.Length; ++i)
		{
			// A null entry leaves that booster slot untouched, so a booster can sit in slot 2 with
			// slot 1 empty.
			if (boosters[i] == null)
				continue;
			PLAYER.boosters[i] = ACCOUNT.boosters[boosters[i]];
			// Three charges, so that one use shows as a count of 2 and the label x2.
			PLAYER.boosters[i].count = 3;
		}
		SAVE.Save();
		Game.Start();
		Game.EnterRound(2);
	}

	[Fact]
	public void SteeringMovesTheBreakerAndStopsAtTheWall()
	{
		int errors = Host.Exceptions;
		Round(new[] { "Particle" });
		// Sixty one-frame holds of D: the breaker must never pass tunnel_radius, and must have
		// moved past x 2.5 by the end.
		for (int i = 0; i < 60; ++i)
		{
			Game.Do("hold D 1");
			Assert.True(SCENE.player.transform.position.x <= DEF.ENV.tunnel_radius);
		}
		float x = SCENE.player.transform.position.x;
		Assert.True(x > 2.5f);

		// A drag of -40 on the move button, followed by 20 frames, must take the breaker more than
		// 1 unit left of where the wall stopped it.
		Game.Do("touch " + Input + "Button_Move press", "touch " + Input + "Button_Move drag -40 0", "run 20");
		Assert.True(SCENE.player.transform.position.x < x - 1);
		Game.Do("touch " + Input + "Button_Move release");
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AShotDamagesAnEnemyAndSpendsEnergyAndTheSlotSwitchesWeapons()
	{
		int errors = Host.Exceptions;
		Round(new[] { "Particle", "Ion" });
		// A single Enemy_1 placed straight ahead at z 30, before firing starts.
		Object_Enemy enemy = SCENE.CreateEnemy("Enemy_1", new Vector3(0, 0, 30));
		Game.Do("touch " + Input + "Button_Attack press", "run 1");
		Assert.True(PLAYER.energy < PLAYER.energy_max);
		// Up to 60 frames for the kill, then one more frame so that the kill text, combo 1 and
		// score appear on the screen.
		Game.RunUntil(() => enemy.IsDead, 60);
		Game.Do("run 1");
		string screen = Player.Screen();
		Assert.Contains("WorldItem_Text/Label: ", screen);
		Assert.Contains("Group_Combo/Label_Text: Combo 1", screen);
		Assert.True(PLAY.Score.Value > 0);
		Assert.Contains(Host.FindAll<Effect>(), e => e.name == "Eff_Enemy_hit_1");

		// the Ion aims while held and shoots on release
		Game.Do("touch " + Input + "Button_Attack release", "touch " + Input + "Button_Weapon_Slot_2 press",
			"touch " + Input + "Button_Weapon_Slot_2 release", "run 1");
		// A press and release of slot 2 switch to the second loadout weapon, and the attack
		// button's icon follows.
		Assert.IsType<Weapon_Ion>(SCENE.player.CurrentWeapon);
		Assert.Contains("Button_Attack/Thumb/Sprite_Icon [Icon_Weapon_Ion]", Player.Screen());
		Game.Do("run 40");
		enemy = SCENE.CreateEnemy("Enemy_1", new Vector3(0, 0, 30));
		// While the Ion is held for 40 frames, the aiming gauge shows and the enemy lives; it dies
		// within one frame of the release.
		Game.Do("touch " + Input + "Button_Attack press", "run 40");
		Assert.Contains("Gauge_Casting/Label_Title: Aiming", Player.Screen());
		Assert.False(enemy.IsDead);
		Game.Do("touch " + Input + "Button_Attack release", "run 1");
		Assert.True(enemy.IsDead);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void LowEnergyStopsFiringUntilRecharged()
	{
		int errors = Host.Exceptions;
		Round(new[] { "Flame" });
		Game.Do("touch " + Input + "Button_Attack press");
		// Fire stays pressed from here to the end, so only the recharge state decides whether
		// energy falls; up to 1500 frames are allowed for Flame to drain the gauge.
		Game.RunUntil(() => PLAYER.IsRecharging_Energy, 1500);
		Assert.InRange(PLAYER.energy, 0, 6);
		Assert.Contains("Gauge_Energy/Overlay [UI_Control_Gauge_Bar_Red]", Player.Screen());

		// While recharging, 30 frames of held fire spend nothing; once recharge ends (within 150
		// frames), the energy is at least 40 and firing spends again.
		Assert.False(Spends(30));
		Game.RunUntil(() => !PLAYER.IsRecharging_Energy, 150);
		Assert.True(PLAYER.energy >= 40);
		Assert.True(Spends(30));
		Assert.Equal(errors, Host.Exceptions);
	}

	/// <summary>Whether the energy fell in any of these frames.</summary>
	static bool Spends(int frames)
	{
		// Energy is compared before and after each single frame; one drop makes the result true,
		// and a rise from regeneration in a later frame cannot clear it.
		bool spent = false;
		for (int i = 0; i < frames; ++i)
		{
			float energy = PLAYER.energy;
			Game.Do("run 1");
			spent |= PLAYER.energy < energy;
		}
		return spent;
	}

	[Fact]
	public void TheBounceAddOnTurnsParticleShotsAtTheWall()
	{
		int errors = Host.Exceptions;
		// Each pass calls Round again with a fresh account: add-on 1 first, then add-on 0, and
		// only add-on 0 should bounce.
		foreach (int addOn in new[] { 1, 0 })
		{
			Round(new[] { "Particle" }, particleAddOn: addOn);
			// A drag of 128 aims the shots toward the +x wall, so a bullet with forward.x below 0
			// in any of the 40 frames has turned back.
			Game.Do("touch " + Input + "Button_Attack press", "touch " + Input + "Button_Attack drag 128 0");
			bool turned = false;
			for (int i = 0; i < 40; ++i)
			{
				Game.Do("run 1");
				turned |= Host.FindAll<Bullet_Particle>().Any(b => b.gameObject.activeSelf && b.transform.forward.x < 0);
			}
			Assert.Equal(addOn == 0, turned);
		}
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void OverPowerRaisesTheDamageScaleUntilItRunsOut()
	{
		int errors = Host.Exceptions;
		Round(new[] { "Particle" });
		// A press on its own, before the Space key step, leaves overpower off.
		Game.Do("touch UIPanel_Game_Main/Group_Right/Button_OverPower press", "run 1");
		Assert.False(PLAYER.IsActive_OverPower);

		Game.Do("key Space", "run 1", "touch UIPanel_Game_Main/Group_Right/Button_OverPower press",
			"touch UIPanel_Game_Main/Group_Right/Button_OverPower release", "touch " + Input + "Button_Attack press", "run 5");
		Assert.True(PLAYER.IsActive_OverPower);
		// While active, the damage scale is 1.5 and the energy is held at its maximum.
		Assert.Equal(1.5f, PLAYER.damage_scale);
		Assert.Equal(PLAYER.energy_max, PLAYER.energy);
		Assert.Contains("Group_Right/Button_OverPower/Label_Value: 9", Player.Screen());
		// the tap (a press and its release) starts it once
		Assert.Single(Host.FindAll<AudioSource>(), s => s.clip != null && s.clip.name == "sound_on_overpower");

		// no more kills, so that no dropped power item refills the gauge once it is empty
		Game.Do("touch " + Input + "Button_Attack release");
		// Up to 330 frames for overpower to run out; the scale returns to 1, and 10 frames later
		// the gauge label reads 0%.
		Game.RunUntil(() => !PLAYER.IsActive_OverPower, 330);
		Assert.Equal(1f, PLAYER.damage_scale);
		Game.Do("run 10");
		Assert.Contains("Group_OverPower/Label_Value: 0%", Player.Screen());
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ABoosterSpendsAChargeAndCoolsDown()
	{
		int errors = Host.Exceptions;
		// Three drones and two boosters: Magnetic in slot 1, Vaccine in slot 2.
		Round(new[] { "Particle" }, new[] { "Battery", "Energy", "Electric" }, new[] { "Magnetic", "Vaccine" });
		Assert.InRange(PLAYER.battery, 119, 120);
		Assert.Equal(3, Host.FindAll<Object_Drone>().Count);
		string slot = "UIPanel_Game_Main/Group_Right/Button_Booster_Slot_1";
		// One tap on slot 1 spends a charge (3 to 2) and raises Magnetic to 3.5.
		Game.Do("touch " + slot + " press", "touch " + slot + " release", "run 1");
		Assert.Equal(2, PLAYER.boosters[0].count);
		Assert.Equal(3.5f, PLAYER.Magnetic);
		Assert.Contains("Button_Booster_Slot_1/Label_Count: x2", Player.Screen());

		// a press while it cools down is ignored
		Game.RunUntil(() => SCENE.player.GetBooster(0).LeftTime > 0, 330);
		Assert.Equal(0.5f, PLAYER.Magnetic);
		Game.Do("touch " + slot + " press", "touch " + slot + " release", "run 1");
		Assert.Equal(2, PLAYER.boosters[0].count);
		Assert.InRange(SCENE.player.GetBooster(0).LeftTime, 39, 40);
		Assert.Contains("Button_Booster_Slot_1/Label_CoolTime: 4", Player.Screen());
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ABoosterAfterAnEmptySlotPlaysAndTheStalkerSpreadsItsVolley()
	{
		int errors = Host.Exceptions;
		// The booster list {null, Magnetic} puts Magnetic in slot index 1, whose button lies under
		// Group_Left.
		Round(new[] { "Particle" }, new[] { "Stalker" }, new[] { null, "Magnetic" });
		string slot = "UIPanel_Game_Main/Group_Left/Button_Booster_Slot_2";
		Game.Do("touch " + slot + " press", "touch " + slot + " release", "run 1");
		Assert.Equal(2, PLAYER.boosters[1].count);
		Assert.Equal(3.5f, PLAYER.Magnetic);

		// three Enemy_4 (80 to 119 hp) ahead when the charged drone fires: one shot of 40 each, none dies
		Game.RunUntil(() => Host.FindAll<Transform>().Count(t => t.name == "Eff_Stalker_Ready") == 3, 600);
		Game.Do("run 30");
		// Enemies at x -1, 1, -1 and z 45, 50, 55: with i = 2, z = 45 + 5 * 2 = 55.
		var enemies = new[] { -1f, 1f, -1f }.Select((x, i) => SCENE.CreateEnemy("Enemy_4", new Vector3(x, 0, 45 + 5 * i))).ToList();
		// First wait for the Stalker's bullets to appear (up to 60 frames), then for all of them
		// to be gone (up to 90).
		Game.RunUntil(() => Host.FindAll<Bullet_Drone_Stalker>().Count > 0, 60);
		Game.RunUntil(() => Host.FindAll<Bullet_Drone_Stalker>().Count == 0, 90);
		Assert.DoesNotContain(enemies, e => e.IsDead);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AWeaponSwitchedAwayWhileHeldEndsItsChargeOrAim()
	{
		int errors = Host.Exceptions;
		Round(new[] { "Plazma", "Ion", "Particle" });
		Game.Do("touch " + Input + "Button_Attack press");
		// Plazma is held until the regen scale falls to 0.5; switching to slot 2 must put it back
		// to 1 and stop the max loop.
		Game.RunUntil(() => PLAYER.energy_regen_scale == 0.5f, 150);
		Game.Do("touch " + Input + "Button_Weapon_Slot_2 press", "touch " + Input + "Button_Weapon_Slot_2 release", "run 1");
		Assert.Equal(1f, PLAYER.energy_regen_scale);
		Assert.False(Playing("weapon_plazma_max_loop"));

		// Attack is still held, so the Ion's loop starts; switching to slot 3 must stop it.
		Game.RunUntil(() => Playing("weapon_ion_loop"), 60);
		Game.Do("touch " + Input + "Button_Weapon_Slot_3 press", "touch " + Input + "Button_Weapon_Slot_3 release", "run 1");
		Assert.False(Playing("weapon_ion_loop"));
		Game.Do("touch " + Input + "Button_Attack release");
		Assert.Equal(errors, Host.Exceptions);
	}

	static bool Playing(string clip)
	{
		// True when any AudioSource has that clip name and is playing.
		return Host.FindAll<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying);
	}

	[Fact]
	public void AnItemInTheMagnetRadiusRaisesTheBattery()
	{
		int errors = Host.Exceptions;
		Round(new[] { "Particle" });
		// A snapshot of the existing items lets Except single out the one just created.
		PLAYER.DeltaBattery(-20);	// room for the gain, at the start of the round, before any enemy comes near to hit
		foreach (float x in new[] { 0f, 2.5f })
		{
			var dropped = Host.FindAll<Object_Item>();
			SCENE.CreateItem("Battery", new Vector3(x, 0, 20));
			Object_Item item = Host.FindAll<Object_Item>().Except(dropped).Single();
			float before = PLAYER.battery, gain = 0, z = 0;
			// Each frame records the largest one-frame battery rise and the item's last z; the
			// loop ends once the item compares equal to null.
			Game.RunUntil(() =>
			{
				gain = Mathf.Max(gain, PLAYER.battery - before);
				before = PLAYER.battery;
				z = item == null ? z : item.transform.position.z;
				return item == null;
			}, 300);
			if (x == 0)
			{
				// At x 0 the pickup adds 10, within 0.1.
				Assert.Equal(10, gain, 0.1);
				Assert.Contains("WorldItem_GetItem/Label: +10", Player.Screen());
			}
			else
				Assert.True(z < -9);
		}
		Assert.Equal(errors, Host.Exceptions);
	}
}
