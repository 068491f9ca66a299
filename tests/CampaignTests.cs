/*
 * Drives the game with Game's taps and Program's frames to check the single-player campaign: which
 * levels may start, the hint pages shown before a level, progress and stored records after a win,
 * the briefing's match rules, and pause and leave in a quick match. Win ends a level by setting
 * the player's frag count to the level's target and flagging the frag display, then waits for the
 * end-of-level handling. Each test starts from Game.ToStartMenu, and some set shared static state
 * such as the progress key first.
 */
using UnityEngine;
using Xunit;

/// <summary>The campaign with its hints, progress and records; pause, resume and leave in a match.</summary>
public class CampaignTests
{
	static string Text(string label) { return GameObject.Find(label).GetComponent<zaltaLinLabel>().GetText(); }

	static void Win()
	{
		// Setting the count alone is followed by raising updateFragGUI, and the 1.5 s wait lets
		// the game react before the caller asserts.
		GameObject.FindWithTag("Player").GetComponent<BallHealthSystem>().fragCount = GamePlayOptions.countOfFragsToEndLevel;
		((FragsSystemScript)Object.FindObjectOfType(typeof(FragsSystemScript))).updateFragGUI = true;
		Program.Wait(1.5f);
	}

	[Fact]
	public void OnlyTheReachedLevelStartsAndWinningItOpensTheNext()
	{
		Game.ToStartMenu();
		// Progress 0 means only the first level has been reached.
		PlayerPrefsAM.SetInt(GamePlayOptions.PROGRESS_KEY, 0);
		// Single player, the second level of the list, start: locked.
		Game.Tap("240 220", "240 130", "240 180");
		// A locked level does not load, so the menu stays.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// Back to the first level, start.
		Game.Tap("240 235", "240 180");
		// Waits at most 100 frames for the level to replace the menu.
		for (int i = 0; i < 100 && Application.loadedLevelName == "MainMenu"; i++) Program.Frame();
		Assert.True(GameObject.Find("HintMenu").active);
		string first = Text("HintCaption");
		// 340 70 pages forward and 140 70 back, so the caption changes and then returns to the
		// first one.
		Game.Tap("340 70");
		Assert.NotEqual(first, Text("HintCaption"));
		Game.Tap("140 70");
		Assert.Equal(first, Text("HintCaption"));
		// Closes the hints; the wait lets the menu go before the check.
		Game.Tap("240 110");
		Program.Wait(1);
		Assert.Null(GameObject.Find("HintMenu"));

		Win();
		// Round-trips the settings through their string form, so the progress read next is what
		// was stored.
		PlayerPrefsAM.FromString(PlayerPrefsAM.ToString());
		Assert.Equal(1, GamePlayOptions.GetCampaignLastLevel());
		Assert.True(GameObject.Find("Panel35").active);
		DatabaseCell mine = GamePlayOptions.database.GetCampaignCellAtIndex(GamePlayOptions.database.GetMyCampaignPosition());
		Assert.Equal(GUIManagerMainScene.GetPlayerName(), mine.playerName);
		Assert.True(mine.points > 0);
	}

	[Fact]
	public void ProgressRisesOnlyFromTheFurthestLevel()
	{
		Game.ToStartMenu();
		// With progress 1, replaying level 0 and winning must leave progress at 1, not raise it to
		// 2.
		PlayerPrefsAM.SetInt(GamePlayOptions.PROGRESS_KEY, 1);
		GUIManagerMainScene.SetCampaignLevel(0);
		GameManager.StartCampaign(0, false);
		Program.Frame();
		Game.Tap("240 110");
		Program.Wait(1);
		Win();
		Assert.Equal(1, GamePlayOptions.GetCampaignLastLevel());
	}

	[Fact]
	public void ALevelBeyondTheCampaignIsNotStarted()
	{
		Game.ToStartMenu();
		MenuItemScript[] levels = GameManager._gameManager.campaignLevels;
		// Two levels make index 2 one past the end; the list is put back afterwards.
		GameManager._gameManager.campaignLevels = new[] { levels[0], levels[1] };
		Assert.Null(GameManager.StartCampaign(2));
		GameManager._gameManager.campaignLevels = levels;
	}

	[Fact]
	public void TheCampaignTotalSumsTheLevelBests()
	{
		Game.ToStartMenu();
		DatabaseInterface database = GamePlayOptions.database;
		int before = 0;
		for (int level = 0; level < 32; level++) before += PlayerPrefsAM.GetInt("am_iw_CompRecords_Level_" + level, 0);
		// Clears the bests of levels 30 and 31 so the sum taken next leaves them out.
		PlayerPrefsAM.SetInt("am_iw_CompRecords_Level_30", 0);
		PlayerPrefsAM.SetInt("am_iw_CompRecords_Level_31", 0);
		before = 0;
		for (int level = 0; level < 32; level++) before += PlayerPrefsAM.GetInt("am_iw_CompRecords_Level_" + level, 0);
		database.SaveCampaign(new DatabaseCell(30, 300000, DatabaseInterface.UID, GAME_MODS.DM, "Tester"));
		database.SaveCampaign(new DatabaseCell(31, 500000, DatabaseInterface.UID, GAME_MODS.DM, "Tester"));
		// The lower 100 must not replace 500000, so the total rises by 300000 + 500000 = 800000.
		database.SaveCampaign(new DatabaseCell(31, 100, DatabaseInterface.UID, GAME_MODS.DM, "Tester"));
		Assert.Equal(before + 800000, database.GetCampaignCellAtIndex(database.GetMyCampaignPosition()).points);
	}

	[Fact]
	public void ALevelPlaysAsItsBriefingSays()
	{
		// The third level's briefing: a team deathmatch against 2 enemies to 15 frags.
		Game.ToStartMenu();
		GameManager.StartCampaign(2, false);
		Program.Frame();
		Game.Tap("240 110");
		Assert.Equal(new[] { GUIManagerMainScene.GetPlayerName() }, GameSingleton.GetPlayers(1));
		Assert.Equal(2, GameSingleton.GetPlayers(-1).Length);
		Assert.Equal(15, GamePlayOptions.countOfFragsToEndLevel);
		Assert.Equal(0, GamePlayOptions.gameTimeAmount);
		Win();
		// A team game ends on the team menu.
		Assert.True(GameObject.Find("TeamMenu").active);
	}

	[Fact]
	public void HintPagingStopsAtBothEnds()
	{
		Game.ToStartMenu();
		GUIManagerMainScene.SetCampaignLevel(0);
		GameManager.StartCampaign(0, false);
		Program.Frame();
		// A missing object converts to false.
		Assert.False(GameObject.Find("PrevHint"));
		// Count - 1 forward taps reach the last page.
		for (int i = 1; i < CampaignHints.GetLevelHintCount(0); i++) Game.Tap("340 70");
		Assert.False(GameObject.Find("NextHint"));
		Assert.True(GameObject.Find("PrevHint"));
	}

	[Fact]
	public void PauseStopsTheTimerAndTheBotsAndLeaveGoesToTheMenu()
	{
		Game.StartMatch("0 0 2 EASY_BOT 30 120");
		FragsSystemScript frags = (FragsSystemScript)Object.FindObjectOfType(typeof(FragsSystemScript));
		Game.Tap("240 16");
		Assert.True(frags.isOnPause);
		// A bot finishes the step it has begun, then stands.
		Program.Wait(2);
		Vector3 bot = GameObject.FindWithTag("Enemy").transform.position;
		Program.Wait(2);
		Assert.Equal(bot, GameObject.FindWithTag("Enemy").transform.position);
		Game.Tap("240 160");
		Program.Wait(1);
		Assert.False(frags.isOnPause);
		// Escape brings up the pause menu, whose 240 110 item leaves to the menu.
		Program.Execute("key Escape");
		Game.Tap("240 110");
		Program.Wait(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
