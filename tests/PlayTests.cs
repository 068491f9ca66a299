/*
 * Drives the player's ball in a running level through input commands and direct field changes. It
 * covers movement, pickups, firing, kills and respawn, target cycling, weapon switching, and
 * hazards. Every test starts its own match and finds the ball again by its "Player" tag, because
 * balls are looked up afresh rather than kept between matches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What the player does inside a level: the pads, the pickups, the weapons, the hazards and respawn.</summary>
public class PlayTests
{
	static GameObject Player() { return GameObject.FindWithTag("Player"); }
	static BallHealthSystem Health(GameObject ball) { return ball.GetComponent<BallHealthSystem>(); }
	/// <summary>
	/// The weapon is the child object named "Weapon" under the ball.
	/// </summary>
	static WeaponScript Weapon(GameObject ball) { return ball.transform.Find("Weapon").GetComponent<WeaponScript>(); }

	[Fact]
	public void ThePlayerMovesPicksUpShootsKillsAndTheBotComesBack()
	{
		Game.StartMatch("0 1 1 EASY_BOT 50 0");
		GameObject ball = Player();
		ball.transform.position = new Vector3(0, 0.5f, 0);
		// A drag on the left of the screen must move the ball more than 0.2 along x.
		Program.Execute("drag 60 60 100 60");
		Assert.True(ball.transform.position.x > 0.2f);

		Health(ball).healthPoints = 50;
		ball.transform.position = GameObject.FindWithTag("HealthRespawnPoint").transform.position;
		Program.Wait(0.1f);
		// Health rises by exactly HealthAmount, and the pickup is removed, so nothing with its tag
		// is left.
		Assert.Equal(50 + GamePlayOptions.HealthAmount, Health(ball).healthPoints);
		Assert.Null(GameObject.FindWithTag("HealthRespawnPoint"));

		// Fired shots carry CleanUp, so a tap on the right adds at least one.
		int shots = Object.FindObjectsOfType(typeof(CleanUp)).Length;
		Program.Execute("tap 420 60");
		Assert.True(Object.FindObjectsOfType(typeof(CleanUp)).Length > shots);

		GameObject bot = GameObject.FindWithTag("Enemy");
		// With 1 health and no armour, 10 damage kills, and passing the ball as the source credits
		// it with the frag.
		Health(bot).healthPoints = 1;
		Health(bot).ammoPoints = 0;
		Health(bot).ApplyDamage(10, ball);
		Program.Frame();
		Assert.Equal(1, Health(ball).fragCount);
		Assert.False(Health(bot).bodyObject.active);
		// The body stays hidden until RespawnTimeForBalls, checked half a second after.
		Program.Wait(GamePlayOptions.RespawnTimeForBalls + 0.5f);
		Assert.True(Health(bot).bodyObject.active);
		Assert.True(Health(bot).healthPoints > 0);
	}

	[Fact]
	public void ChangingTargetsTakesTheNearestBotInTheChosenDirection()
	{
		Game.StartMatch("0 1 4 EASY_BOT 50 0");
		AIManager manager = (AIManager)Object.FindObjectOfType(typeof(AIManager));
		// The bots at 0, 30, -30 and 90 degrees around the origin, the first one targeted.
		GameObject[] bots = GameObject.FindGameObjectsWithTag("Enemy");
		int[] angles = { 0, 30, -30, 90 };
		// The bots sit on a circle of radius 5 at their angles. From bot 0, true must pick the one
		// at +30 degrees and false the one at -30; the one at 90 is farther round in either
		// direction.
		for (int i = 0; i < 4; i++) bots[i].transform.position = new Vector3(5 * Mathf.Cos(angles[i] * Mathf.Deg2Rad), 0, 5 * Mathf.Sin(angles[i] * Mathf.Deg2Rad));
		Assert.Same(bots[1].transform, manager.findClosestNextBot(Vector3.zero, 20, bots[0].transform, true, 0));
		Assert.Same(bots[2].transform, manager.findClosestNextBot(Vector3.zero, 20, bots[0].transform, false, 0));
	}

	[Fact]
	public void WeaponsSwitchOnlyToOwnedOnesAndAmmoStopsAtItsMaximum()
	{
		Game.StartMatch("0 1 1 EASY_BOT 50 0");
		WeaponScript weapon = Weapon(Player());
		Assert.Equal(1, weapon.weaponType);
		// The weapon slots' sound, silent only while the HUD starts.
		Assert.Equal(1, GameElements.@object.audio.volume);
		// With only type 1 owned, RightArrow stays on it.
		Program.Execute("key RightArrow");
		Assert.Equal(1, weapon.weaponType);
		weapon.setHavingWeaponOfType(3);
		Assert.Equal(3, weapon.weaponType);
		// Two owned types make RightArrow alternate 3 to 1 to 3.
		Program.Execute("key RightArrow");
		Assert.Equal(1, weapon.weaponType);
		Program.Execute("key RightArrow");
		Assert.Equal(3, weapon.weaponType);
		weapon.addAmmoToWeaponOfType(100000, 3);
		Assert.True(weapon.isAmmoMaximumForType(3));
		// Type 3 sits at index 2, so ammo arrays are indexed by type minus one.
		Assert.Equal(GamePlayOptions.WeaponsAmmoMax[2], weapon.weaponsAmmo[2]);
	}

	[Fact]
	public void PickupsStayWhenTheBallIsFullAndComeBackAfterTheirTime()
	{
		Game.StartMatch("0 1 1 EASY_BOT 50 0");
		GameObject ball = Player();
		Health(ball).healthPoints = 100;
		GameObject pickup = GameObject.FindWithTag("HealthRespawnPoint");
		ball.transform.position = pickup.transform.position;
		Program.Wait(0.1f);
		// A destroyed object reads as false, so true means a full ball leaves the pickup.
		Assert.True(pickup);
		Health(ball).healthPoints = 40;
		// Stepping 3 units away and back lets the pickup trigger again at 40 health.
		ball.transform.position += new Vector3(0, 0, 3);
		Program.Wait(0.1f);
		ball.transform.position = pickup.transform.position;
		Program.Wait(0.1f);
		Assert.False(pickup);
		Program.Wait(GamePlayOptions.RespawnTimeForHealth + 0.5f);
		Assert.NotNull(GameObject.FindWithTag("HealthRespawnPoint"));
	}

	[Fact]
	public void AcidHurtsBySecondTheTowerSparesAndTheDeathCubeKills()
	{
		Game.StartMatch("0 4 1 EASY_BOT 50 0");
		// The level is the fourth by index; the bot is switched off so only hazards act.
		GameObject.FindWithTag("Enemy").SetActiveRecursively(false);
		// The shots the bot has fired are gone by then.
		Program.Wait(2);
		GameObject ball = Player();
		// The tower's rockets burst on a ball in their line and spare it.
		Health(ball).ammoPoints = 0;
		Health(ball).healthPoints = 5;
		// Four units from the tower for 2.1 s, 5 health must survive untouched.
		ball.transform.position = GameObject.Find("Tower").transform.position + new Vector3(0, 0, 4);
		Program.Wait(2.1f);
		Assert.Equal(5, Health(ball).healthPoints);
		Health(ball).healthPoints = 100;
		Health(ball).ammoPoints = 50;
		ball.transform.position = GameObject.Find("AcidBig").GetComponent<AcidBigScript>().sphereCenters[0].position + new Vector3(0, 0.5f, 0);
		Program.Wait(1);
		Assert.Equal(50, Health(ball).ammoPoints);
		// One second in acid costs about 20 health, between 19 and 21, and leaves the 50 armour
		// untouched.
		Assert.InRange(Health(ball).healthPoints, 100 - 21, 100 - 19);
		ball.transform.position = GameObject.Find("DeathCube").transform.position;
		Program.Wait(0.1f);
		// The death cube kills at once, and the log names the killer.
		Assert.False(Health(ball).bodyObject.active);
		Assert.Contains("WhoKilledMe = ", Game.Log.Split('\n').Last(l => l.Contains("WhoKilledMe")));
	}
}
