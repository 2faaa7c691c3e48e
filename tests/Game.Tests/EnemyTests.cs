using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J29, J30: enemies from the stage's emission and waves, their abilities, obstacles, buffs and the bosses.</summary>
public class EnemyTests
{
	/// <summary>A round (Normal unless given) of a stage for an account that holds every stage open, has played
	/// before (so no play guide stops the round) and has a doubled battery.</summary>
	static void Round(int stageId, Action account = null, string difficulty = "Normal")
	{
		Game.NewAccount();
		Game.OpenAllStages();
		ACCOUNT.BreakCount.Base = 1;
		ACCOUNT.battery_level.Base = 10;
		if (account != null)
			account();
		Game.EnterRound(stageId, difficulty);
	}

	static List<T> Live<T>(string key = null) where T : Object_Enemy
	{
		return Host.FindAll<T>().Where(e => e.gameObject.activeInHierarchy && !e.IsDead && (key == null || e.Info.key == key)).ToList();
	}

	static bool Shot(string bullet)
	{
		return Host.FindAll<Bullet_Enemy>().Any(b => b.gameObject.activeInHierarchy && b.name.StartsWith(bullet));
	}

	/// <summary>Frames until done, each frame first the given action, then A or D held, as by the player, toward
	/// the x of the nearest live enemy of type T (and key).</summary>
	static void SteerUntil<T>(string key, Func<bool> done, int frames, Action each = null) where T : Object_Enemy
	{
		for (int i = 0; i < frames; ++i)
		{
			if (done())
				return;
			if (each != null)
				each();
			T target = Live<T>(key).OrderBy(e => e.transform.position.z).FirstOrDefault();
			float dx = (target == null ? 0 : target.transform.position.x) - SCENE.player.transform.position.x;
			Game.Do(dx > 0.2f ? "key D" : dx < -0.2f ? "key A" : "run 1");
		}
		Assert.Fail("not reached in " + frames + " frames");
	}

	[Fact]
	public void AVirusOfAWaveClonesItselfOnTime()
	{
		int errors = Host.Exceptions;
		Round(5);	// Stage_Vessel_5: a wave of 5 Enemy_4 with CLONE_ONTIME; the stage emits Enemy_1
		HashSet<int> seen = new HashSet<int>();
		Game.RunUntil(() => { seen.UnionWith(Live<Enemy_Virus>("Enemy_4").Select(e => e.UID)); return seen.Count > 5; }, 1500);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AParasiteOfAWaveSpits()
	{
		int errors = Host.Exceptions;
		Round(11);	// Stage_Bowel_1: a wave of Enemy_13 with SPIT; the emitted Enemy_11 has no ability
		Game.RunUntil(() => Shot("Bullet_Parasite"), 1200);
		Assert.NotEmpty(Live<Enemy_Parasite>("Enemy_13"));
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AParasiteOfAWaveFormsASwarmOfItsOwn()
	{
		int errors = Host.Exceptions;
		Round(15);	// Stage_Bowel_5: waves of Enemy_14 with SWARM level 2 (3 mates)
		Game.RunUntil(() => Live<Enemy_Parasite>("Enemy_14").Any(e => e.m_linked_list.Count > 0), 1200);
		Assert.Contains(Live<Enemy_Parasite>("Enemy_14"), e => e.m_linked_list.Count == 3);
		// each parasite holds links of its own: none is linked to itself
		Assert.All(Live<Enemy_Parasite>(), e => Assert.DoesNotContain(e.UID, e.m_linked_list));
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ASwarmMateThatFormedASwarmBeforeScattersWithoutANewSwarm()
	{
		int errors = Host.Exceptions;
		Round(15);	// Stage_Bowel_5: 2 Enemy_14 2 s apart, each with SWARM level 2 (3 mates)
		Game.RunUntil(() => Live<Enemy_Parasite>("Enemy_14").Any(e => e.m_linked_list.Count > 0), 1200);
		Enemy_Parasite leader = Live<Enemy_Parasite>("Enemy_14").Single(e => e.m_linked_list.Count > 0);
		Enemy_Parasite mate = Live<Enemy_Parasite>("Enemy_14").First(e => e != leader);
		// shot down, the mate first: the next leader is the mate, and the old leader its first new mate
		mate.Hit(new HitInfo { damage = 1000000f });
		Player.Run(2);
		leader.Hit(new HitInfo { damage = 1000000f });
		Game.RunUntil(() => mate.m_linked_list.Count > 0 && leader.gameObject.activeSelf && !leader.IsDead, 120);
		Player.Run(2);	// the new mates join the scene's objects
		HashSet<int> swarm = new HashSet<int>(Live<Enemy_Parasite>("Enemy_14").Select(e => e.UID));
		mate.Hit(new HitInfo { damage = 1000000f });
		Player.Run(30);
		Assert.All(Live<Enemy_Parasite>("Enemy_14"), e => Assert.Contains(e.UID, swarm));
		Assert.Equal(errors, Host.Exceptions);
	}

	static bool Throwing(Enemy_Ghost ghost)
	{
		return ghost.transform.FindChild("Model").FindChild("Model").animation.IsPlaying("shot_1");
	}

	[Fact]
	public void AGhostShotDownMidThrowThrowsAgainWhenRebound()
	{
		int errors = Host.Exceptions;
		Round(21, null, "Crazy");	// Stage_Brain_1: 5 Enemy_26 0.8 s apart, on Crazy with THROW level 3, a throw each 2.4 s
		Game.RunUntil(() => Shot("Bullet_Ghost_"), 1200);
		Enemy_Ghost ghost = Live<Enemy_Ghost>("Enemy_26").Single(Throwing);
		ghost.Hit(new HitInfo { damage = 1000000f });
		Game.RunUntil(() => Live<Enemy_Ghost>("Enemy_26").Contains(ghost), 60);	// the wave's last ghost
		Game.RunUntil(() => Throwing(ghost), 120);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AGhostOfAWaveThrowsDebuffs()
	{
		int errors = Host.Exceptions;
		Round(21);	// Stage_Brain_1: a wave of Enemy_26 with THROW, at the player
		Game.RunUntil(() => Shot("Bullet_Ghost_"), 1200);
		Game.RunUntil(() => Host.FindAll<Effect>().Any(e => e.name.StartsWith("Eff_Buff_")), 300);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ARedCellShotIsAMistakeAndAWhiteCellDropsItsReward()
	{
		int errors = Host.Exceptions;
		Round(2);	// Stage_Vessel_2: a wave of 3 red cells; fire at them
		Game.Do("touch Button_Attack press");
		Game.RunUntil(() => Live<Obstacle_RedCell>().Count > 0, 1800);
		Player.Run(31);
		Assert.Contains("WorldItem_Text/Label: Don't Shot", Player.Screen());
		int mistakes = 0;
		SteerUntil<Obstacle_RedCell>(null, () => Host.FindAll<Obstacle_RedCell>().Any(c => c.IsDead), 1800, () => mistakes = PLAY.Mistakes.Value);
		Assert.True(PLAY.Mistakes.Value > mistakes);

		Round(1);	// Stage_Vessel_1: a wave of white cells, each dropping up to 2 of Battery/Energy/Score/Power
		Game.Do("touch Button_Attack press");
		HashSet<int> items = null;
		SteerUntil<Obstacle_WhiteCell>(null, () => Host.FindAll<Obstacle_WhiteCell>().Any(c => c.IsDead), 2400,
			() => items = new HashSet<int>(Host.FindAll<Object_Item>().Select(i => i.UID)));
		Assert.Contains(Host.FindAll<Object_Item>(), i => !items.Contains(i.UID) && i.type != INFO.ITEM_TYPE.CELL);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void APocketShocksThePlayerUntilTheShockExpires()
	{
		int errors = Host.Exceptions;
		Round(11, () => ACCOUNT.armor_level.Base = 10);	// Stage_Bowel_1: fire until its pockets come, then
		Game.Do("touch Button_Attack press");			// steer into the first one and fire again
		Game.RunUntil(() => Live<Obstacle_Pocket>().Count > 0, 1800);
		Game.Do("touch Button_Attack release");
		Func<bool> shocked = () => Host.FindAll<Effect>().Any(e => e.name.StartsWith("Eff_Buff_Shock"));
		SteerUntil<Obstacle_Pocket>(null, shocked, 600);	// the first pocket reaches the breaker after 200 to 300 frames
		float begin = Time.time;
		Game.Do("touch Button_Attack press", "run 40");
		Assert.True(shocked());
		Assert.Equal(PLAYER.energy_max, PLAYER.energy);	// no shot has cost energy
		Game.RunUntil(() => !shocked(), 600);
		Assert.True(Time.time - begin >= 2.9f);
		Game.RunUntil(() => PLAYER.energy < PLAYER.energy_max, 10);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AnEnemyThatGetsPastAddsMistakesAndOneThatTouchesCostsBattery()
	{
		int errors = Host.Exceptions;
		Round(1);	// Stage_Vessel_1 drains no battery on Normal; Enemy_1: damage 10, life 1
		float battery = PLAYER.battery;
		List<Enemy_Virus> live = null;
		SteerUntil<Enemy_Virus>("Enemy_1", () => PLAYER.battery < battery, 1200, () => live = Live<Enemy_Virus>("Enemy_1"));
		// each enemy that touched (two may in one frame) died of it and cost its damage
		Assert.Equal(battery - 10 * live.Count(e => e.IsDead), PLAYER.battery);
		Assert.Equal(0, PLAY.Mistakes.Value);

		Game.Do("touch Button_Attack press");
		Game.RunUntil(() => PLAYER.current_combo > 0, 1200);
		Game.Do("touch Button_Attack release");
		Game.RunUntil(() => PLAY.Mistakes.Value > 0, 1200);
		Assert.Equal(0, PLAYER.current_combo);
		int mistakes = PLAY.Mistakes.Value;	// the HUD shows it in the next frame, before that frame's enemies move
		Player.Run(1);
		Assert.Contains("Group_Mistake/Label_Value: " + mistakes, Player.Screen());
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ABossStageReachesItsBossAndEndsOnceTheBossDies()
	{
		int errors = Host.Exceptions;
		Round(10, () => ACCOUNT.armor_level.Base = 10);	// Stage_Vessel_10: its last wave is Boss_Virus
		GameObject danger = Player.FindPath("UIPanel_Game_Main/Group_Screen/Group_Danger");
		Game.RunUntil(() => danger.activeSelf, 2400);
		IBoss boss = Host.FindAll<IBoss>().Single();
		Assert.Equal("Boss_Virus", boss.Info.key);
		Game.RunUntil(() => !danger.activeSelf, 90);
		Player.Run(30);
		Assert.Equal(35f, boss.transform.position.z, 1f);
		Assert.False(STAGE.IsStageEnd);

		boss.Hit(new HitInfo { damage = 1000000f });
		Game.RunUntil(() => Game.Visible<Panel_Game_SectorClear>(), 300);
		Assert.Equal(10, PLAY.Cleared_StageId.Value);
		Assert.Empty(Live<Object_Enemy>());
		Assert.False(boss.gameObject.activeSelf);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void TheLeechDropsItsDungAtItsLevelsTick()
	{
		int errors = Host.Exceptions;
		Boss_Leech boss = null;
		// its obstacle pattern is one of three drawn once a cycle, and only it takes the boss beyond z 40 (to 45
		// as it starts): rounds until it comes before the battery runs out
		for (int round = 0; round < 10 && (boss == null || boss.transform.position.z <= 40f); ++round)
		{
			Round(20, () => ACCOUNT.armor_level.Base = 10);	// Stage_Bowel_10: its last wave is Boss_Leech
			Game.RunUntil(() => Live<Boss_Leech>().Count > 0, 3000);
			boss = Live<Boss_Leech>().Single();
			Game.RunUntil(() => boss.transform.position.z < 36f, 90);
			Game.RunUntil(() => boss.transform.position.z > 40f || PLAY.phase != PLAY.PHASE.PLAY);
		}
		PLAYER.DeltaBattery(PLAYER.battery_max);	// full, so that the round outlasts the pattern
		float begin = Time.time;
		HashSet<int> seen = new HashSet<int>(Live<Obstacle>("Obstacle_Dung").Select(o => o.UID));
		List<float> drops = new List<float>();
		Game.RunUntil(() =>
		{
			drops.AddRange(Live<Obstacle>("Obstacle_Dung").Where(o => seen.Add(o.UID)).Select(o => Time.time - begin));
			return Time.time - begin > 3.8f;	// the pattern lasts 4 s
		}, 150);
		Assert.Equal(new[] { 1.5f, 3f }, drops.Select(d => (float)Math.Round(d, 1)));	// on Normal a dung each 1.5 s
		Assert.Equal(errors, Host.Exceptions);
	}
}
