/*
 * Checks options, language, dialogs, the back key and quit by driving the lobby with Player
 * commands and with direct SOUND and UI calls. It reads back the audio sources, the option.xml in
 * the data folder, and the answers the dialogs pass to their callbacks. Each test but the last
 * begins from a new account with ToTheOptions. The quit case is also run as a separate process
 * through Game.RunExample, so ending the app does not end the test process.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J17, J21, J22: options and language, dialogs, the back key and quit.</summary>
public class OptionTests
{
	/// <summary>
	/// A new account opens with Panel_Lobby_Comment, which must be dismissed before the Option
	/// button is pressed.
	/// </summary>
	static void ToTheOptions()
	{
		Game.NewAccount();
		Game.Do("press Panel_Lobby_Comment OnOK", "run 2", "press UIPanel_Lobby_Main OnButton_Option", "run 2");
	}

	/// <summary>The clip is heard (during a cross-fade the old source plays on, fading out).</summary>
	static bool Plays(string clip)
	{
		foreach (AudioSource source in Host.FindAll<AudioSource>())
		{
			// Matches by clip name on every audio source in the scene. volume > 0 drops a source
			// that is still playing at zero volume.
			if (source.clip != null && source.clip.name == clip && source.isPlaying && source.volume > 0)
				return true;
		}
		return false;
	}

	[Fact]
	public void AToggleIsSavedInTheOptionFileAndReadBack()
	{
		int exceptions = Host.Exceptions;
		ToTheOptions();
		Assert.True(Plays("Lobby"));
		// Both toggles are turned off, with 31 frames for the music to stop.
		Game.Do("press UIPanel_Lobby_Option OnToggle_BGM", "press UIPanel_Lobby_Option OnToggle_Vibe", "run 31");
		Assert.False(Plays("Lobby"));
		// the music only: a button's sound is still heard (the options' own opening sound has ended)
		Game.Do("press UIPanel_Lobby_Option OnButtonClose", "press UIPanel_Lobby_Main OnButton_Shop");
		Assert.True(Plays("window_open"));
		// The toggles were written to option.xml in the data folder by the time the panel closed.
		string saved = File.ReadAllText(Path.Combine(Game.Data, "option.xml"));
		Assert.Contains("sound_music=\"false\"", saved);
		Assert.Contains("vibe=\"false\"", saved);

		// the next run of the app starts from the defaults and reads the file
		CFG.SOUND.isEnableMusic = true;
		CFG.INPUT.is_vibe = true;
		Game.Start();
		Assert.False(CFG.SOUND.isEnableMusic);
		Assert.False(CFG.INPUT.is_vibe);
		Assert.False(Plays("Lobby"));
		Game.Do("press UIPanel_Lobby_Main OnButton_Option", "run 2");
		// The vibrate toggle shows the saved false.
		Assert.False(Player.FindPath("Toggle_Vibrate").GetComponent<UIToggle>().value);

		Game.Do("press UIPanel_Lobby_Option OnToggle_BGM", "press UIPanel_Lobby_Option OnToggle_Vibe", "run 1");
		Assert.True(Plays("Lobby"));
		Assert.True(Player.FindPath("Toggle_Vibrate").GetComponent<UIToggle>().value);
		Assert.Equal(exceptions, Host.Exceptions);
	}

	[Fact]
	public void TheMusicStartsAgainOnlyWhenOnAndTheVoicesPlayInTurn()
	{
		int exceptions = Host.Exceptions;
		ToTheOptions();
		// Stopped and restarted so the fade below starts from a known state.
		SOUND.StopBGM();
		SOUND.PlayBGM("Lobby");
		Assert.True(Plays("Lobby"));
		// After 20 frames of a half-second fade the clip is no longer heard, and PlayBGM starts it
		// again.
		SOUND.FadeOutBGM(0.5f);
		Game.Do("run 20");
		Assert.False(Plays("Lobby"));
		SOUND.PlayBGM("Lobby");
		Assert.True(Plays("Lobby"));

		// paused and resumed with the music off: still silent
		Game.Do("press UIPanel_Lobby_Option OnToggle_BGM", "run 1");
		SOUND.PauseBGM();
		SOUND.ResumeBGM();
		Assert.False(Plays("Lobby"));
		Game.Do("press UIPanel_Lobby_Option OnToggle_BGM", "run 1");

		// voice types from the voice table, one after another in the order asked
		SOUND.PlayVoice("voice_Yes", (GameObject)null);
		SOUND.PlayVoice("voice_Yeah", (GameObject)null);
		SOUND.PlayVoice("voice_OhYeah", (GameObject)null);
		Game.Do("run 1");
		Assert.True(Plays("voice_Yes"));
		Game.Do("run 40");
		Assert.True(Plays("voice_Yeah"));
		Assert.False(Plays("voice_OhYeah"));
		Assert.Equal(exceptions, Host.Exceptions);
	}

	[Fact]
	public void TheLanguageSwitchChangesTheTextsOnScreen()
	{
		int exceptions = Host.Exceptions;
		ToTheOptions();
		// Switching to Korean changes labels already on screen and saves language="kor".
		Game.Do("press UIPanel_Lobby_Option OnButton_Language", "run 2", "press Panel_Language OnButton_Korean", "run 1");
		string screen = Player.Screen();
		Assert.Contains("Button_Play/Label: 플레이", screen);
		Assert.Contains("Group_Weapon/Slot_1/Name: 파티클 건", screen);
		Assert.Contains("Button_Close/Label: 닫기", screen);
		Assert.True(Player.FindPath("Button_Korean").GetComponent<UIToggle>().value);
		Assert.Contains("language=\"kor\"", File.ReadAllText(Path.Combine(Game.Data, "option.xml")));

		// Back to English, the same labels return and the Korean toggle is off.
		Game.Do("press Panel_Language OnButton_English", "run 1");
		Assert.Contains("Button_Play/Label: Play", Player.Screen());
		Assert.Contains("Group_Weapon/Slot_1/Name: Particle Gun", Player.Screen());
		Assert.False(Player.FindPath("Button_Korean").GetComponent<UIToggle>().value);
		Assert.Equal(exceptions, Host.Exceptions);
	}

	[Fact]
	public void EscapeClosesTheTopPanelThenAsksToQuitAndYesEndsTheGame()
	{
		int exceptions = Host.Exceptions;
		ToTheOptions();
		// Escape closes only the topmost panel: Language goes and Options stays, and the next
		// Escape closes Options.
		Game.Do("press UIPanel_Lobby_Option OnButton_Language", "run 2", "key Escape");
		Assert.False(Game.Visible<Panel_Language>());
		Assert.True(Game.Visible<UIPanel_Lobby_Option>());
		Game.Do("key Escape");
		Assert.False(Game.Visible<UIPanel_Lobby_Option>());

		// With no panel left open, Escape asks whether to quit.
		Game.Do("key Escape", "run 1");
		Assert.Contains("Label_Message: " + TEXT.Message["QUITGAME"], Player.Screen());
		// NO closes the question, and the two Escapes after it leave no message box and no quit
		// request.
		Game.Do("press Panel_MessageBox OnNo", "key Escape", "key Escape");
		Assert.False(Game.Visible<Panel_MessageBox>());
		Assert.False(Host.QuitRequested);

		Assert.Equal(exceptions, Host.Exceptions);

		// YES ends the app: the example stops there, before the commands that follow
		string output = Game.RunExample(null, "run 90", "press Panel_Lobby_Comment OnOK", "key Escape", "run 1", "press Panel_MessageBox OnYes",
			"run 1", "screen");
		Assert.EndsWith("== quit\n", output);
	}

	[Fact]
	public void TheDialogsGiveTheirAnswerToTheCallback()
	{
		int exceptions = Host.Exceptions;
		Game.NewAccount();
		Game.Do("press Panel_Lobby_Comment OnOK", "run 2");
		List<MESSAGEBOX_RESULT> answers = new List<MESSAGEBOX_RESULT>();

		// An unknown message key shows no box. The final list holds five answers for the five
		// dialogs answered below.
		UI.MessageBox("NO_SUCH_MESSAGE", answers.Add);
		Game.Do("run 1");
		Assert.False(Game.Visible<Panel_MessageBox>());

		UI.MessageBox_YesNo("QUITGAME", answers.Add);
		Game.Do("run 1", "press Panel_MessageBox OnNo", "run 1");
		Assert.False(Game.Visible<Panel_MessageBox>());
		UI.MessageBox_YesNo("QUITGAME", answers.Add);
		Game.Do("press Panel_MessageBox OnYes", "run 1");
		UI.MessageBox("BILLING_FAILED", answers.Add);
		Game.Do("run 1");
		// BILLING_FAILED shows the single OK button group.
		Assert.Contains("_Group/Group_OK/Button_OK", Player.Screen());
		Game.Do("press Panel_MessageBox OnOK", "run 1");

		// The price is printed with a thousands separator: 1,234.
		UI.MessageBox_ConfirmBuy("Buy it?", 1234, answers.Add);
		Game.Do("run 1");
		Assert.Contains("_Group/Label_Price: 1,234", Player.Screen());
		Game.Do("press Panel_ConfirmBuy OnNo", "run 1");
		UI.MessageBox_Comment("Title", "Comment", answers.Add);
		Game.Do("run 1", "press Panel_Lobby_Comment OnOK", "run 1");
		Assert.False(Game.Visible<Panel_Lobby_Comment>());
		// The answers arrive in the order the dialogs were answered: NO, YES, OK, NO, OK.
		Assert.Equal(new[] { MESSAGEBOX_RESULT.NO, MESSAGEBOX_RESULT.YES, MESSAGEBOX_RESULT.OK, MESSAGEBOX_RESULT.NO, MESSAGEBOX_RESULT.OK }, answers);
		Assert.Equal(exceptions, Host.Exceptions);
	}
}
