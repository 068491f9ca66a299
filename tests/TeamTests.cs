/*
 * Checks team deathmatch (first field 1) and domination (first field 2). It reads team membership,
 * frag totals, domination ownership and the end-of-game log line. Log lines are counted before and
 * after a match to show that no new warnings or exceptions appeared. The player is on team 1 and
 * the opposing team is -1.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Team deathmatch and domination, started as the quick menu starts them.</summary>
public class TeamTests
{
	static BallHealthSystem Health(GameObject ball) { return ball.GetComponent<BallHealthSystem>(); }
	/// <summary>
	/// Only bots are tagged "Enemy", so the player never appears in these arrays.
	/// </summary>
	static GameObject[] Team(int team) { return GameObject.FindGameObjectsWithTag("Enemy").Where(b => Health(b).teamNumber == team).ToArray(); }
	/// <summary>
	/// The text of the latest end-game log line, trimmed.
	/// </summary>
	static string LastEnd() { return Game.Log.Split('\n').Last(l => l.Contains("isPlayerWon")).Trim(); }

	[Fact]
	public void TeamDeathmatchSplitsTheTeamsAndEndsAtTheTeamLimit()
	{
		// Five bots plus the player split three and three, so team 1 holds two bots.
		Game.StartMatch("1 0 5 EASY_BOT 3 0");
		Assert.Equal(3, GameSingleton.GetPlayers(1).Length);
		Assert.Equal(GUIManagerMainScene.GetPlayerName(), GameSingleton.GetPlayers(1)[0]);
		Assert.Equal(3, GameSingleton.GetPlayers(-1).Length);
		Assert.Equal(2, Team(1).Length);

		// A bot's 2 frags plus the player's 1 make 3, the team limit, so team 1 wins.
		Health(Team(1)[0]).fragCount = 2;
		Health(GameObject.FindWithTag("Player")).fragCount = 1;
		((FragsSystemScript)Object.FindObjectOfType(typeof(FragsSystemScript))).updateFragGUI = true;
		Program.Wait(1.5f);
		Assert.Equal("In EndGame isPlayerWon = True", LastEnd());
		Assert.Equal(3, GameSingleton.GetTeamFrags(1));
		Assert.True(GameObject.Find("TeamMenu").active);
	}

	[Fact]
	public void ATeamTieIsNoWin()
	{
		Game.StartMatch("1 0 3 EASY_BOT 3 0");
		// Three frags for each team is a tie at the limit and must not be a win.
		Health(GameObject.FindWithTag("Player")).fragCount = 3;
		Health(Team(-1)[0]).fragCount = 3;
		((FragsSystemScript)Object.FindObjectOfType(typeof(FragsSystemScript))).updateFragGUI = true;
		Program.Wait(1.5f);
		Assert.Equal("In EndGame isPlayerWon = False", LastEnd());
	}

	[Fact]
	public void DominationPointsAreTakenAndTheTeamPointsEndTheMatch()
	{
		// Counts of lost-waypoint and exception lines are taken before the match, so only new ones
		// fail the test.
		int lost = Game.Count("No nearest wayPoint"), thrown = Game.Count("Exception:");
		Game.StartMatch("2 0 5 EASY_BOT 10 0");
		DominationManager manager = (DominationManager)Object.FindObjectOfType(typeof(DominationManager));
		int ends = Game.Count("In FSS EndGame()");
		// Polls up to 200 seconds for a new EndGame, which needs a team to reach 10 points.
		for (int i = 0; i < 200 && Game.Count("In FSS EndGame()") == ends; i++) Program.Wait(1);
		Assert.True(Game.Count("In FSS EndGame()") > ends);
		Assert.True(Mathf.Max(manager.redTeamPoints, manager.blueTeamPoints) >= 10);
		Assert.Equal(lost, Game.Count("No nearest wayPoint"));
		Assert.Equal(thrown, Game.Count("Exception:"));
	}

	[Fact]
	public void ABotWithNoHealthPickupAndNoPointToTakeKeepsItsTarget()
	{
		Game.StartMatch("2 0 1 EASY_BOT 100 0");
		GameObject bot = GameObject.FindWithTag("Enemy");
		BaseInfoForDomination info = bot.GetComponent<BaseInfoForDomination>();
		Health(bot).healthPoints = 50;
		WeaponScript weapon = info.aiComponent.playerWeapon;
		// Full ammo, no pickups anywhere, and every point owned by the bot's own team leave it
		// nothing new to seek.
		for (int type = 1; type <= weapon.Bullets.Length; type++) weapon.addAmmoToWeaponOfType(100000, type);
		GameSingleton.AIM.healthPositions.Clear();
		GameSingleton.AIM.armorPositions.Clear();
		GameSingleton.AIM.fitchesPositions.Clear();
		foreach (DominationPoint point in DominationManager.dominationPoints) point.owning = Health(bot).teamNumber;
		Transform target = DominationManager.dominationPoints[0].transform;
		info.DomTarget = target;
		info.DomAIState = DOMINATION_TYPES.DOM_GO_TO_POINT;
		int thrown = Game.Count("Exception:");
		info.DominationMakeDecision();
		Assert.Same(target, info.DomTarget);
		// A second of frames must add no exception after the decision.
		Program.Wait(1);
		Assert.Equal(thrown, Game.Count("Exception:"));
	}

	[Fact]
	public void ABotAttackedAgainStaysAttackedForItsFourSeconds()
	{
		Game.StartMatch("2 0 1 EASY_BOT 100 0");
		BaseInfoForDomination info = GameObject.FindWithTag("Enemy").GetComponent<BaseInfoForDomination>();
		// After 4.5 s the flag clears, which shows a window near four seconds.
		info.isAttacked = true;
		Program.Wait(4.5f);
		Assert.False(info.isAttacked);
		// Set again, it must still hold one second later.
		info.isAttacked = true;
		Program.Wait(1);
		Assert.True(info.isAttacked);
	}

	[Fact]
	public void ABallMovesOwnershipAndTwoTeamsHoldItStill()
	{
		Game.StartMatch("2 0 1 EASY_BOT 100 0");
		GameObject bot = GameObject.FindWithTag("Enemy"), player = GameObject.FindWithTag("Player");
		bot.SetActiveRecursively(false);
		DominationPoint point = DominationManager.dominationPoints[0];
		// The player alone on a neutral point moves ownership about 0.1 per second.
		point.owning = 0;
		player.transform.position = point.transform.position;
		Program.Wait(1);
		Assert.InRange(point.owning, 0.09f, 0.11f);

		bot.SetActiveRecursively(true);
		Health(bot).teamNumber = -1;
		// An opposing bot beside the point with AI paused; the contested value must stay within
		// three digits.
		GameSingleton.AIM.isPausing = true;
		bot.transform.position = point.transform.position + new Vector3(1, 0, 0);
		float held = point.owning;
		Program.Wait(1);
		Assert.Equal(held, point.owning, 3);
	}
}
