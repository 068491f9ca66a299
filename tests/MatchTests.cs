/*
 * Plays whole deathmatches against bots through the helper `Game`, which starts a match from a
 * six-field string and reads the game's log. Reading the tests together, the third field is the
 * bot count, the fifth the frag limit and the sixth the time limit. Each test starts its own
 * match, then sets fields on the live components to force a case.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A quick deathmatch against bots, started as the menu starts it, through the host's level scenes.</summary>
public class MatchTests
{
	/// <summary>
	/// Order follows FindGameObjectsWithTag, so [0] and [1] mean just "some bot".
	/// </summary>
	static BallHealthSystem[] Bots() { return GameObject.FindGameObjectsWithTag("Enemy").Select(b => b.GetComponent<BallHealthSystem>()).ToArray(); }

	[Fact]
	public void DeathmatchPlaysToTheEndScreen()
	{
		Game.StartMatch("0 0 3 EASY_BOT 3 120");
		Assert.Equal("level_01_nik", Application.loadedLevelName);
		string[] players = GameSingleton.GetPlayers();
		// The player's name comes first; Intersect counts three distinct easy-bot names after it.
		Assert.Equal(GUIManagerMainScene.GetPlayerName(), players[0]);
		Assert.Equal(3, players.Skip(1).Intersect(GamePlayOptions.botsEasyNamesArray).Count());
		// Counts EndGame lines already logged, so only a new one ends the wait; 125 one-second
		// waits outlast the 120-second limit.
		int ends = Game.Count("In FSS EndGame()");
		for (int i = 0; i < 125 && Game.Count("In FSS EndGame()") == ends; i++) Program.Wait(1);
		Assert.True(GameSingleton.GetFrags().Max() >= 3 || Game.Count("TimeExpired()") > 0);
		Assert.True(GameObject.Find("DeathMenu").active);
		// The label with elementID 52 must start a ranking at " 1. ".
		Assert.StartsWith(" 1. ", ((zaltaLinLabel)Object.FindObjectsOfType(typeof(zaltaLinLabel)).First(l => ((zaltaLinLabel)l).elementID == 52)).GetText());
	}

	[Fact]
	public void ABotWithATaranPassesOverADestroyedTarget()
	{
		// A limit of 50 and a time of 0 keep the match running while the bot is poked.
		Game.StartMatch("0 1 2 EASY_BOT 50 0");
		BallHealthSystem[] bots = Bots();
		AI ai = bots[0].GetComponent<AI>();
		bots[0].hasTaran = true;
		ai.taranTarget = null;
		// Unity's == null is true for a destroyed object, so the later check accepts a cleared
		// target but not the destroyed bot.
		Object.DestroyImmediate(bots[1].gameObject);
		ai.CanSeeTarget();
		Assert.True(ai.taranTarget == null || ai.taranTarget.CompareTag("Player"));
	}

	[Fact]
	public void ABadStartLoadsNothing()
	{
		if (Application.loadedLevelName == null) Game.ToStartMenu();
		// Both calls, with -1 bots or a first field of 3, must return null.
		Assert.Null(GameManager.StartQuickGame(0, 0, -1, BOT_COMPLEXITY_TYPES.EASY_BOT, 3, 120));
		Assert.Null(GameManager.StartQuickGame(3, 0, 1, BOT_COMPLEXITY_TYPES.EASY_BOT, 3, 120));
	}

	[Fact]
	public void ArmourTakesDamageFirstAndHarderBotsAbsorbIt()
	{
		Game.StartMatch("0 1 2 MEDIUM_BOT 50 0");
		BallHealthSystem bot = Bots()[0];
		bot.healthPoints = 100;
		// ammoPoints acts as armour: its 10 points are spent first, so health loses only 30 times
		// the medium absorb factor minus 10, compared to three digits.
		bot.ammoPoints = 10;
		bot.ApplyDamage(30, null);
		Program.Frame();
		Assert.Equal(0, bot.ammoPoints);
		Assert.Equal(100 - (30 * GamePlayOptions.DamageAbsorbForMediumBot - 10), bot.healthPoints, 3);
		Assert.Equal(2, GameSingleton.GetPlayers().Length - 1);
	}

	[Fact]
	public void ATieAtTheFragLimitIsNoWin()
	{
		// Both reach the frag limit of 5; setting updateFragGUI makes the frags system recheck,
		// and 1.5 s lets it end the game.
		Game.StartMatch("0 1 2 EASY_BOT 5 0");
		GameObject.FindWithTag("Player").GetComponent<BallHealthSystem>().fragCount = 5;
		Bots()[0].fragCount = 5;
		((FragsSystemScript)Object.FindObjectOfType(typeof(FragsSystemScript))).updateFragGUI = true;
		Program.Wait(1.5f);
		Assert.EndsWith("In EndGame isPlayerWon = False", Game.Log.Split('\n').Last(l => l.Contains("isPlayerWon")).Trim());

		// Only the player at the limit gives a win.
		Game.StartMatch("0 1 2 EASY_BOT 5 0");
		GameObject.FindWithTag("Player").GetComponent<BallHealthSystem>().fragCount = 5;
		((FragsSystemScript)Object.FindObjectOfType(typeof(FragsSystemScript))).updateFragGUI = true;
		Program.Wait(1.5f);
		Assert.EndsWith("In EndGame isPlayerWon = True", Game.Log.Split('\n').Last(l => l.Contains("isPlayerWon")).Trim());
	}
}
