/*
 * Sets up a match's player and bots, and keeps the shared lists that bots use to pick targets.
 * Start places the player and spawns bots, either split into red and blue teams (domination or
 * team deathmatch) or scattered over random respawn points. It then gives each bot a complexity
 * and a name through CommonBotInitialization, collects teleports, builds the static target list,
 * and after one frame starts the domination loop or the main loop. The static arrays
 * targetsObjects, redPlayersTransforms and bluePlayersTransforms are shared state that the
 * targeting methods read. refreshTargetObjects rebuilds or edits targetsObjects as objects appear
 * and vanish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class AIManager : BaseAIManager
{
	public GameObject DominationObject;
	/// <summary>
	/// After a full rebuild this holds every "Enemy"-tagged transform, followed by the player in
	/// the last slot.
	/// </summary>
	public static Transform[] targetsObjects;
	public static Transform playerTransform;
	public static UnityScript.Lang.Array redPlayers = null;
	public static UnityScript.Lang.Array bluePlayers = null;
	public static Transform[] redPlayersTransforms;
	public static Transform[] bluePlayersTransforms;	
	private UnityScript.Lang.Array easyNamesArray;
	private UnityScript.Lang.Array mediumNamesArray;
	private UnityScript.Lang.Array hardNamesArray;
	public int[] fragCounts;
	
	public override GameObject InstantiateNewEnemy()
	{
		// The integer overload of Random.Range excludes its upper bound, so the index runs from 0
		// to Length-1.
		int random = UnityEngine.Random.Range(0, enemyPrefabs.Length );
		return (GameObject)(UnityEngine.Object.Instantiate(((UnityEngine.Object)enemyPrefabs[random]), UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity) as GameObject);
	}
	
	public override Transform[] getTargetsObjectsForTeam (int teamNumber)
	{
		// Team -1 gets the red list and every other value gets the blue list. Start puts team 1 in
		// red, so team 1 is given blue and team -1 is given red.
		return (teamNumber != -1) ? bluePlayersTransforms : redPlayersTransforms;
	}
	
	public override Transform findClosestBotTo(Vector3 pos, int teamNumber)
	{	
		var minDist = Mathf.Infinity;
		Transform result = null;
		Transform[] curTargetsArray = null;
		
		// Team 0 searches the whole shared target list. The team values pick a list the same way
		// getTargetsObjectsForTeam does.
		if(teamNumber == 0)
			curTargetsArray = targetsObjects;
		else if(teamNumber == -1)
			curTargetsArray = redPlayersTransforms;
		else
			curTargetsArray = bluePlayersTransforms;
			
		for(int i = 0; i < curTargetsArray.Length; i = checked(i + 1))
		{
			BallHealthSystem curHealthSys = (BallHealthSystem)(curTargetsArray[i].gameObject.GetComponent(typeof(BallHealthSystem)));
			// Player-tagged entries and balls whose body object is inactive are skipped. If
			// nothing qualifies, the result stays null.
			if((curTargetsArray[i].tag != "Player") && (curHealthSys.bodyObject.active == true))
			{
				var dist = Vector3.Distance(pos,curTargetsArray[i].transform.position);
				if(dist < minDist)
				{
					result = curTargetsArray[i];
					minDist = dist;
				}
			}
		}
		return result;
	}
	
	public override Transform findClosestNextBot(Vector3 pos, float radiusForTargeting, Transform currentTarget, bool isCW, int teamNumber)
	{
		Transform[] curTargetsArray = null;
		
		if(teamNumber == 0)
			curTargetsArray = targetsObjects;
		else if(teamNumber == -1)
			curTargetsArray = redPlayersTransforms;
		else
			curTargetsArray = bluePlayersTransforms;		
		
		UnityScript.Lang.Array targets = new UnityScript.Lang.Array();		
		foreach(Transform a in curTargetsArray){
			// Candidates are compared to currentTarget by position, not by reference. Anything
			// standing exactly where currentTarget is counts as that target and is left out, as
			// are targets outside the radius.
			if(a.tag != "Player" && a.position != currentTarget.position && Vector3.Distance(pos,a.position) < radiusForTargeting){ 
				targets.Add(a); 
			}
		}
		
		Vector3 vec = currentTarget.position - pos;
		// Atan2(z, x) gives the heading in the XZ plane, in radians from -π to π. Here isCW means
		// a larger Atan2 value.
		var curAngle = Mathf.Atan2(vec.z, vec.x);
		// Only steps smaller than half a turn can win. For example, with curAngle 0.5 and
		// candidates at 0.8 and 1.4, isCW true picks 0.8 (step 0.3). Neither candidate qualifies
		// when isCW is false.
		var minAngle = Mathf.PI;
		Transform result = null;
		foreach (Transform curTransform in targets){
			vec = curTransform.position - pos;
			var nextAngle = Mathf.Atan2(vec.z, vec.x);
			if((isCW && nextAngle-curAngle > 0 && nextAngle-curAngle < minAngle) || (!isCW && curAngle-nextAngle > 0 && curAngle-nextAngle < minAngle)){
				// Stores the angular step in the chosen direction; a target on the wrong side is
				// never taken.
				minAngle = (!isCW ? -1 : 1)* (nextAngle - curAngle);
				result = curTransform;
			}
		}
		return result;
	}
	
	public override string BotNewName (int botNumber, BOT_COMPLEXITY_TYPES botComplexity)
	{
		String result = null;
		// Campaign games read names from the level's list by bot index. Other games draw a random
		// name from the pool for that complexity.
		if(GamePlayOptions.isCampaignGame == true)
		{
			result = (String)GamePlayOptions.botsNamesInLevel[botNumber];
		}
		else
		{
			UnityScript.Lang.Array curArray = null;
			
			switch(botComplexity){
				case BOT_COMPLEXITY_TYPES.EASY_BOT: 
					curArray = easyNamesArray;
					break;
				case BOT_COMPLEXITY_TYPES.MEDIUM_BOT:
					curArray = mediumNamesArray;
					break;
				case BOT_COMPLEXITY_TYPES.HARD_BOT:
					curArray = hardNamesArray;
					break;
			}
			
			int random = UnityEngine.Random.Range(0, curArray.length );
			result = (String)curArray[random];
			// Removing the drawn name means each name is used at most once per match from this
			// manager's pools.
			curArray.RemoveAt(random);			
		}		
		return result;
	}
	
	public static void refreshTargetObjects(Transform withoutTransform, bool toDelete)
	{
		// A null argument rebuilds the list from scratch. The array has one slot more than the
		// number of enemies so the player fits at the end.
		if(withoutTransform == null)
		{
			GameObject[] enemiesObjects = GameObject.FindGameObjectsWithTag("Enemy");

			targetsObjects = (Transform[])(new UnityScript.Lang.Array(enemiesObjects.Length + 1).ToBuiltin(typeof(Transform)));
			for (var i = 0; i < enemiesObjects.Length; i = checked(i + 1))
			{
				targetsObjects[i] = enemiesObjects[i].transform;
			}
			targetsObjects[enemiesObjects.Length] = playerTransform;
		}
		else
		{
			if(toDelete)
			{			
				// Deletion matches by position and removes only the first entry found.
				UnityScript.Lang.Array targArray = new UnityScript.Lang.Array((System.Collections.IEnumerable)targetsObjects);
				for (var i = 0; i < targArray.length; i = checked(i + 1))
				{
				 	Transform tr = (Transform)targArray[i];
					if(tr.position == withoutTransform.position)
					{
						targArray.RemoveAt(i);
						break;
					}
				}
				targetsObjects = (Transform[])(targArray.ToBuiltin(typeof(Transform)));
  			}
			else		
			{						
				// Adding appends the transform to the end of a copy, which then replaces the
				// static array.
				UnityScript.Lang.Array targersArrayForAdd = new UnityScript.Lang.Array((System.Collections.IEnumerable)targetsObjects);
				targersArrayForAdd.Add(withoutTransform);
				targetsObjects = (Transform[])(targersArrayForAdd.ToBuiltin(typeof(Transform)));
			}
		}
	}
	
	public override void CommonBotInitialization (GameObject cur, int botNumber)
 	{
		// Complexity must be set before Initialize and before naming, because BotNewName picks the
		// name pool by that complexity.
		enemysArray.Push(cur);
		AI cur_ai = (AI)cur.GetComponent(typeof(AI));
		cur_ai.BotComplexity = GetNextComplexity(botNumber);
		cur_ai.Initialize();
		
		BallHealthSystem curHealthSys = (BallHealthSystem)cur.GetComponent(typeof(BallHealthSystem));
		curHealthSys.ballName = BotNewName(botNumber, cur_ai.BotComplexity);
		curHealthSys.gameObject.name = curHealthSys.ballName;
	}
	
	
	public override BOT_COMPLEXITY_TYPES GetNextComplexity (int botNumber)
	{
		// For example, with 2 easy and 3 medium bots, bots 0–1 are easy, bots 2–4 are medium, and
		// bot 5 onward are hard.
		return (botNumber < GamePlayOptions.easyBotsInLevel) ? BOT_COMPLEXITY_TYPES.EASY_BOT :
				((botNumber < (GamePlayOptions.easyBotsInLevel + GamePlayOptions.mediumBotsInLevel)) ? BOT_COMPLEXITY_TYPES.MEDIUM_BOT :
					BOT_COMPLEXITY_TYPES.HARD_BOT);
	}
	
	public IEnumerator Start()
	{
		playerTransform = (GameObject.FindWithTag("Player").transform);		
		
		easyNamesArray = new UnityScript.Lang.Array((System.Collections.IEnumerable)GamePlayOptions.botsEasyNamesArray);
		mediumNamesArray = new UnityScript.Lang.Array((System.Collections.IEnumerable)GamePlayOptions.botsMediumNamesArray);
		hardNamesArray = new UnityScript.Lang.Array((System.Collections.IEnumerable)GamePlayOptions.botsHardNamesArray);
		
		// создание массива ссылок на скрипт типа AI ботов
		enemysArray = new UnityScript.Lang.Array();
		// создание списка точек для респауна
		UnityScript.Lang.Array respawnArray =  new UnityScript.Lang.Array((System.Collections.IEnumerable)RespawnScript.RespawnPoints);
		GameObject cur = null;
		GameObject[] enemiesObjects = null;

		if((GamePlayOptions.isDominationGame == true) || (GamePlayOptions.isTeamDeathmatch == true))
		{
			if(GamePlayOptions.isDominationGame == true)
				DominationObject.SetActiveRecursively(true);
			
			redPlayers = new UnityScript.Lang.Array();
			bluePlayers = new UnityScript.Lang.Array();			
			
			BallHealthSystem curHealthSys = null;		
			cur = GameObject.FindWithTag("Player");
			curHealthSys = (BallHealthSystem) cur.GetComponent(typeof(BallHealthSystem));
			curHealthSys.teamNumber = GamePlayOptions.playerTeamNumber;
			
			// Team number 1 is red; any other player team number goes to blue.
			if(GamePlayOptions.playerTeamNumber == 1)
				redPlayers.Add(cur.GetComponent(typeof(InfoForDomination)));
			else
				bluePlayers.Add(cur.GetComponent(typeof(InfoForDomination)));
			
			cur.transform.position = RespawnScript.getNextPointForTeam(GamePlayOptions.playerTeamNumber);
						
			int botTeamNumber = 0;
			GameObject newTargetObj = null;
			InfoForDomination curInfoForDominaion = null;
			
			// The player counts toward currentPlayersAmount, so one fewer bot is spawned. The
			// first redBotsInLevel bots get team 1; for example, with redBots 2 and 6 players,
			// bots 0–1 are red and bots 2–4 are blue (-1).
			for(var i = 0; i < (GamePlayOptions.currentPlayersAmount - 1); i = checked(i + 1))
			{
				newTargetObj = InstantiateNewEnemy();
				botTeamNumber = (i<GamePlayOptions.redBotsInLevel) ? 1 : -1;
				
			 	curHealthSys = (BallHealthSystem)(newTargetObj.GetComponent(typeof(BallHealthSystem)));
				(curHealthSys as BallHealthSystem).teamNumber = botTeamNumber;
				
				SetHalosForBall(newTargetObj.transform, botTeamNumber);
				
				curInfoForDominaion = (InfoForDomination)(newTargetObj.GetComponent(typeof(InfoForDomination)));
				if(botTeamNumber == 1)
					redPlayers.Add(curInfoForDominaion);
				else
					bluePlayers.Add(curInfoForDominaion);
				
				newTargetObj.transform.position = RespawnScript.getNextPointForTeam(botTeamNumber);
				
				// The loop index is the botNumber, so complexity bands and campaign names follow
				// spawn order.
				CommonBotInitialization(newTargetObj, i);				
			}
			
			// The team lists hold InfoForDomination components and are copied here into transform
			// arrays. Each team's array includes the player if the player is on that team.
			redPlayersTransforms = (Transform[])new UnityScript.Lang.Array(redPlayers.length).ToBuiltin(typeof(Transform));
			for(var i = 0; i < redPlayers.length; i = checked(i + 1))
			{
				curInfoForDominaion = (InfoForDomination)(redPlayers[i]);
				redPlayersTransforms[i] = curInfoForDominaion.transform;
			}
			
			bluePlayersTransforms = (Transform[])new UnityScript.Lang.Array(bluePlayers.length).ToBuiltin(typeof(Transform));
			for(var i = 0; i < bluePlayers.length; i = checked(i + 1))
			{
				curInfoForDominaion = (InfoForDomination)(bluePlayers[i]);
				bluePlayersTransforms[i] = curInfoForDominaion.transform;
			}
		}
		else
		{
			// Respawn points are drawn without replacement, so the player and each bot land on
			// different points.
			int randomIndex = UnityEngine.Random.Range(0, respawnArray.length );
			Transform respawnPoint = (Transform)respawnArray[randomIndex];
			respawnArray.RemoveAt(randomIndex);
			
			cur = GameObject.FindWithTag("Player");
			cur.transform.position = respawnPoint.position;
			
			for (var i = 0; i < (GamePlayOptions.currentPlayersAmount - 1); i = checked(i + 1))
				InstantiateNewEnemy();	
		
			// Bots are collected by tag after all are created. The order FindGameObjectsWithTag
			// returns sets each bot's botNumber.
			enemiesObjects = GameObject.FindGameObjectsWithTag("Enemy");
			for (var i = 0; i < enemiesObjects.Length; i = checked(i + 1))
			{
				randomIndex = UnityEngine.Random.Range(0, respawnArray.length );
				respawnPoint = (Transform)(respawnArray[randomIndex]);
				respawnArray.RemoveAt(randomIndex);
				
				cur = enemiesObjects[i];				
				cur.transform.position = respawnPoint.position;
				SetHalosForBall(cur.transform, 0);
				
				CommonBotInitialization(cur, i);
			}
		}
		
		// The enemiesObjects variable is reused here to hold teleport objects.
		enemiesObjects = GameObject.FindGameObjectsWithTag("Teleport");
		teleportsObjects = (TeleportScript[])(new UnityScript.Lang.Array(enemiesObjects.Length).ToBuiltin(typeof(TeleportScript)));
		for (var i = 0; i < teleportsObjects.Length; i = checked(i + 1))
			teleportsObjects[i] = (TeleportScript)enemiesObjects[i].GetComponent(typeof(TeleportScript));
		
		createBonusesPositions();
	
		// The target list is rebuilt only after every bot exists, so it holds all of them plus the
		// player.
		refreshTargetObjects(null, true);
		
		// Yielding once delays the loops by one frame, after this Start has finished its setup.
		yield return null;
		if(GamePlayOptions.isDominationGame == true)
			StartCoroutine(DominationMainLoop());
		else
			StartCoroutine(MainLoop());
	}
}
