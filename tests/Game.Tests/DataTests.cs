/*
 * Checks table numbers under a culture that writes decimals with a comma, option.xml's language
 * across two starts, buff and effect lifetimes, and wave spawning by stage progress. The wave and
 * hit-effect tests go through EnterFirstStage and LeaveRound. Every test but the first compares
 * Host.Exceptions before and after.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issues 6-9: the tables, option.xml read at the title, waves, buffs and effects.</summary>
public class DataTests
{
	[Fact]
	public void TableNumbersReadTheSameUnderACultureThatWritesDecimalsWithAComma()
	{
		Game.Start();
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE is set only around the bind and restored in finally, so a failure does not leave
		// the culture changed for other tests; reading "7.5" must still give 7.5.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			TABLE.ITable<DataTests, INFO.WeaponInfo>.Inst.BindFromString(MANAGER.GetTableString("Table/Table_Weapon"), "Weapon");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(7.5f, TABLE.ITable<DataTests, INFO.WeaponInfo>.Inst["Laser"].GetProperty(2).dmg.x);
	}

	[Fact]
	public void AnOptionFileWithOnlyTheLanguageStartsTheNextRunInIt()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		// The file holds only the language, and the value in memory is set to eng, so the Korean
		// label shows that Start read the file; the missing sound and vibration settings stay on.
		File.WriteAllText(Path.Combine(Game.Data, "option.xml"), "<Option><Config language=\"kor\" /></Option>");
		CFG.PUBLISH.language = "eng";
		Game.Start();
		Assert.Contains("Button_Play/Label: 플레이", Player.Screen());
		Assert.True(CFG.SOUND.isEnableMusic && CFG.SOUND.isEnableSound && CFG.INPUT.is_vibe);

		CFG.PUBLISH.language = "eng";
		CFG.FILE.SaveConfig();
		Game.Start();
		Assert.Contains("Button_Play/Label: Play", Player.Screen());
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void ABuffEndsAfterItsDurationAndARepeatRestartsIt()
	{
		Game.Start();
		int errors = Host.Exceptions;
		SCENE.player.AddBuff("Shock", 1f);
		Effect effect = Host.FindAll<Effect>().Single(e => e.name.StartsWith("Eff_Buff_Shock"));
		// If a frame is 1/30 s, as the wave test's wait assumes, 20 + 20 frames outlast one
		// second, so the repeat must have restarted the buff; 12 more frames end it.
		Player.Run(20);
		SCENE.player.AddBuff("Shock", 1f);
		Player.Run(20);
		Assert.True(effect != null);
		Assert.Single(Host.FindAll<Effect>(), e => e.name.StartsWith("Eff_Buff_Shock"));
		Player.Run(12);
		Assert.True(effect == null);
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AWaveSpawnsItsEnemiesOnceTheStageReachesIt()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		EnterFirstStage();
		INFO.WaveInfo wave = STAGE.CurrentStageInfo.sector_wave_list[0];
		Game.RunUntil(() => Spawned(wave.enemy_key) > 0);
		// The first spawn must come within 1 unit past the wave's position along the stage.
		float travelled = STAGE.ProgressRatio * STAGE.CurrentStageInfo.length;
		Assert.InRange(travelled, wave.position, wave.position + 1f);
		Assert.Equal(1, Spawned(wave.enemy_key));
		// All of the wave's enemies come tick apart; for example, tick 0.5 and count 4 give 0.5 *
		// 4 * 30 + 5 = 65 frames.
		Player.Run((int)(wave.tick * wave.count * 30) + 5);
		Assert.Equal(wave.count, Spawned(wave.enemy_key));
		LeaveRound();
		Assert.Equal(errors, Host.Exceptions);
	}

	[Fact]
	public void AHitEffectLivesItsDurationThenEFFRemovesIt()
	{
		Game.NewAccount();
		int errors = Host.Exceptions;
		EnterFirstStage();
		Game.Do("touch Button_Attack press");
		Game.RunUntil(() => Host.FindAll<Effect>().Any(e => e.name.StartsWith("Eff_Enemy_hit_1")));
		Effect hit = Host.FindAll<Effect>().First(e => e.name.StartsWith("Eff_Enemy_hit_1"));
		// Still alive after 85 frames and gone by 91, so its lifetime falls between the two.
		Player.Run(85);
		Assert.True(hit != null && hit.IsAlive);
		Player.Run(6);
		Assert.True(hit == null);
		Game.Do("touch Button_Attack release");
		LeaveRound();
		Assert.Equal(errors, Host.Exceptions);
	}

	static int Spawned(string key)
	{
		return Host.FindAll<Object_Enemy>().Count(e => e.gameObject.activeInHierarchy && e.Info.key == key);
	}

	/// <summary>Stage 1 in play, its play guide (6 s in, for an account with no breaks) paged through.</summary>
	static void EnterFirstStage()
	{
		Game.EnterRound(1);
		// Waits for the guide to appear, then pages with Next one frame at a time until it closes.
		Game.RunUntil(() => Game.Visible<Panel_Guide_Play>());
		while (Game.Visible<Panel_Guide_Play>())
			Game.Do("press Panel_Guide_Play OnButton_Next", "run 1");
	}

	/// <summary>Pause, quit: the round is cancelled and the lobby is back.</summary>
	static void LeaveRound()
	{
		// Escape pauses the game and OnQuit leaves; after the lobby scene loads, two frames pass
		// before the stage selection panel must be visible.
		Game.Do("key Escape", "run 1", "press Panel_Game_Pause OnQuit");
		Game.RunUntil(() => Host.CurrentScene == "Scene_Lobby");
		Player.Run(2);
		Assert.True(Game.Visible<UIPanel_Lobby_SelectStage>());
	}
}
