using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The start: the splash, then the main menu driven by taps at the places MainMenuScene.cs names.</summary>
public class MenuTests
{
	[Fact]
	public void SplashLoadsTheMenu()
	{
		Game.ToStartMenu();
		Assert.Contains("Loaded level 0 (Splash)", Game.Log);
		Assert.True(Game.Log.IndexOf("Loaded level 0 (Splash)") < Game.Log.IndexOf("Loaded level 1 (MainMenu)"));
		Assert.NotNull(GameObject.Find("QUICK_GAME_BUTTON"));
		Assert.Null(GameObject.Find("LEVELS_LIST"));
	}

	[Fact]
	public void SplashImagesFitTheScreen()
	{
		Game.ToStartMenu();
		Application.LoadLevel("Splash");
		Program.Wait(0.1f);
		GUITexture splash = GameObject.Find("AndroidLoader").guiTexture;
		// The vendor's 64x32 image is wider than the 480x320 screen, the developer's 32x32 narrower.
		Assert.Equal(new Rect(-240, -120, 480, 240), splash.pixelInset);
		Program.Wait(8.4f);
		Assert.Equal(new Rect(-160, -160, 320, 320), splash.pixelInset);
		Game.ToStartMenu();
	}

	[Fact]
	public void ATapOnTheListWhileItSnapsStartsTheLevelDrawnInTheCentre()
	{
		Game.ToStartMenu();
		// Quick game, the next level, and before the list settles on it the centre item.
		Game.Tap("240 265", "355 130");
		Program.Wait(0.12f);
		Game.Tap("355 180");
		for (int i = 0; i < 100 && Application.loadedLevelName == "MainMenu"; i++) Program.Frame();
		Assert.Equal("level_02s", Application.loadedLevelName);
		Game.ToStartMenu();
	}

	[Fact]
	public void OptionsAreKeptAndReadBack()
	{
		Game.ToStartMenu();
		bool sharing = GUIManagerMainScene.GetScoreSharing();
		// Options, the score sharing switch, music at a quarter, sound at three quarters.
		Game.Tap("240 85", "240 270", "180 210", "300 150");
		Assert.Equal(0.25f, GameObject.Find("GUIManagerMainScene").audio.volume);
		// Player, the name field, then icon 6.
		Game.Tap("240 90", "240 270");
		Program.Execute("type Tester");
		Game.Tap("160 135");

		// A restart reads the settings back from the file's text.
		PlayerPrefsAM.FromString(PlayerPrefsAM.ToString());
		Assert.Equal(!sharing, GUIManagerMainScene.GetScoreSharing());
		Assert.Equal(0.25f, GUIManagerMainScene.GetMusicValue());
		Assert.Equal(0.75f, GUIManagerMainScene.GetSoundValue());
		Assert.Equal(6, GUIManagerMainScene.GetPlayerIcon());
		Assert.Equal("Tester", GUIManagerMainScene.GetPlayerName());
	}

	[Fact]
	public void AVolumeIsReadBackUnderACommaLocale()
	{
		Game.ToStartMenu();
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		// Options, music at a quarter, on a device that writes 0,25.
		Game.Tap("240 85", "180 210");
		PlayerPrefsAM.FromString(PlayerPrefsAM.ToString());
		Thread.CurrentThread.CurrentCulture = culture;
		Assert.Equal(0.25f, GUIManagerMainScene.GetMusicValue());
	}

	[Fact]
	public void ScoresSwitchBetweenTheSeededTables()
	{
		Game.ToStartMenu();
		// A first run: the tables as DatabaseInterface seeds them, whatever other tests played.
		PlayerPrefsAM.FromString("");
		GamePlayOptions.database = new DatabaseInterface();
		Game.Tap("240 130", "160 290");
		zaltaLinScoreList list = (zaltaLinScoreList)Object.FindObjectOfType(typeof(zaltaLinScoreList));
		Assert.Equal(ScoreType.Campaign, GUIManagerMainScene.GetScoreType());
		Assert.StartsWith(" 1. Slicky\n2. Hamster\n", list.otherPlayerNames.GetText());
		// The player has no campaign record yet, and the network table was seeded with the player last.
		Assert.StartsWith("12. ", list.myPlayerName.GetText());
		Game.Tap("320 290");
		Assert.Equal(ScoreType.Network, GUIManagerMainScene.GetScoreType());
		Assert.StartsWith("11. ", list.myPlayerName.GetText());
	}
}
