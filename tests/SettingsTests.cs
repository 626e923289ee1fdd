/*
 * Checks the settings popup, the rate-us and quit prompts and the back key. It shows that
 * switching sound and music off lasts across a relaunch and that switching them on again restores
 * the default volumes. The Log helper captures console output to see which URL or quit call a
 * button makes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : GameTest
{
	[Fact]
	public void SettingsSwitchSoundAndMusicForGoodAndOfferMoreGamesRateUsAndQuit()
	{
		StartReturningPlayer();
		GuiController.Instance.OpenSettingsPopup();
		GameHost.RunFrames(1f);
		var settings = Popup<SettingsPopup>();
		settings.ToggleSound();
		settings.ToggleMusic();
		// The defaults are 1 for sound and 0.5 for music, so one toggle each takes both to 0.
		Assert.Equal(0f, SoundController.Volume);
		Assert.Equal(0f, Music().volume);
		Assert.Equal("OFF", Field<Text>(settings, "soundState").text);
		Assert.Contains("OpenURL market://search?q=DordeVel+Casual", Log(settings.MoreGames));
		settings.PressNo();
		GameHost.RunFrames(1f);

		GuiController.Instance.OpenRateUsPopup();
		GameHost.RunFrames(1f);
		Assert.Contains("OpenURL market://details?id=", Log(Popup<ScaleGrowUpAnimationPopup>().PressYes));
		GameHost.RunFrames(1f);
		// With no popup open, Escape opens the quit prompt, so exactly one popup is counted.
		Input.PressKey(KeyCode.Escape);
		GameHost.RunFrames(1f);
		Assert.Equal(1, BasePopup.GetCountPopups);
		Assert.Contains("[Application] Quit", Log(Popup<ScaleGrowUpAnimationPopup>().PressYes));

		GameHost.Exit();
		Relaunch();
		Assert.Equal(0f, SoundController.Volume);
		Assert.Equal(0f, Music().volume);
		GuiController.Instance.OpenSettingsPopup();
		GameHost.RunFrames(1f);
		Popup<SettingsPopup>().ToggleSound();
		Popup<SettingsPopup>().ToggleMusic();
		// Toggling again after the relaunch brings back 1 and 0.5 rather than leaving both at 0.
		Assert.Equal(1f, PlayerData.SoundVolume);
		Assert.Equal(0.5f, PlayerData.MusicVolume);
	}

	[Fact]
	public void BackKeyClosesTheOpenPopupInsteadOfAskingToQuit()
	{
		StartReturningPlayer();
		GuiController.Instance.OpenSettingsPopup();
		GameHost.RunFrames(1f);
		Input.PressKey(KeyCode.Escape);
		GameHost.RunFrames(1f);
		Assert.Equal(0, BasePopup.GetCountPopups);
	}

	/// <summary>
	/// The music source is the one looping AudioSource, and Single fails if there are none or
	/// several.
	/// </summary>
	private static AudioSource Music() => Find<AudioSource>().GetComponentsInChildren<AudioSource>().Single(a => a.loop);

	/// <summary>What the stand-ins log while act runs.</summary>
	private static string Log(Action act)
	{
		// Console.Out is put back in finally, so an exception thrown by act still restores normal
		// output.
		var old = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		try { act(); }
		finally { Console.SetOut(old); }
		return log.ToString();
	}

	[Fact]
	public void APopupOpenedWhileGameTimeIsStoppedStillShows()
	{
		StartReturningPlayer();
		// With game time stopped, the popup must still become interactable after a frame.
		Time.timeScale = 0;
		GuiController.Instance.OpenSettingsPopup();
		GameHost.RunFrames(1f);
		Assert.True(Popup<SettingsPopup>().GetComponent<CanvasGroup>().interactable);
	}
}
