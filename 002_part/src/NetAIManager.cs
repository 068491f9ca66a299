/*
 * Spawns bots over the network and gives them names drawn without replacement from per-complexity
 * pools built in Start. CreateBotsInCount is a coroutine. It instantiates the bots, assigning
 * teams in domination or team deathmatch, gathers teleports, sets up bonus positions and refreshes
 * NetCommonDatas. It then waits frame by frame until every bot's RigidAssign reports its initial
 * position set. Only then does it initialize and name each bot and start the main loop that
 * matches the game mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Array = UnityScript.Lang.Array;
using Random = UnityEngine.Random;

[Serializable]
public class NetAIManager : BaseAIManager
{

	public Array easyNamesArray;
	public Array mediumNamesArray;
	public Array hardNamesArray;

	public NetAIManager()
	{
	
	}

	public void Start()
	{
		// Names are removed from these pools as bots are named, so Start must run before any bot
		// is named.
		easyNamesArray = new Array((IEnumerable)GamePlayOptions.botsEasyNamesArray);
		mediumNamesArray = new Array((IEnumerable)GamePlayOptions.botsMediumNamesArray);
		hardNamesArray = new Array((IEnumerable)GamePlayOptions.botsHardNamesArray); 
	}
	
	public override GameObject InstantiateNewEnemy()
	{
    	// The int overload excludes the upper bound, so any index from 0 to Length - 1 can be
    	// chosen.
    	int prefabNumber = Random.Range(0,enemyPrefabs.Length);
    	
    	GameObject go = Network.Instantiate(enemyPrefabs[prefabNumber],Vector3.zero,Quaternion.identity,0) as GameObject;
    	
    	return go;
    }
    
    public override string BotNewName(BOT_COMPLEXITY_TYPES botComplexity)
	{
		string curName = null;
		Array nameArray = null;
		
		switch( botComplexity )
		{
		    case BOT_COMPLEXITY_TYPES.EASY_BOT:
		        nameArray = easyNamesArray;
		        break;
		    case BOT_COMPLEXITY_TYPES.MEDIUM_BOT:
		        nameArray = mediumNamesArray;
		        break;
		    case BOT_COMPLEXITY_TYPES.HARD_BOT:
		        nameArray = hardNamesArray;
		        break;
		}
		
		// The upper bound is exclusive. For example, a pool of 3 names yields 0, 1 or 2.
		int rndNum = Random.Range(0,nameArray.length);
		
		curName = (string)nameArray[rndNum];
		// Removing the chosen name stops two bots from drawing the same name from one pool.
		nameArray.RemoveAt(rndNum);
		
		return curName;
	}
    
    public override void CommonBotInitialization(GameObject cur)
    {
        NetAI ai = (NetAI)cur.GetComponent(typeof(NetAI));
        // Initialize runs before naming, and the bot's complexity picks the pool.
        ai.Initialize();
        
        BallHealthSystem bhs = (BallHealthSystem)cur.GetComponent(typeof(BallHealthSystem));
        bhs.SetNameTo(BotNewName(ai.BotComplexity));
    }
	
    public override IEnumerator CreateBotsInCount(int botsCount, NetworkManager NM, int redBots, int blueBots)
	{
		GameObject enemy;
		enemysArray = new Array();
		
		if( GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch )
		{
		    RigidAssign rigidAssign;
		    
            int curTeam = 0;
            
            for( int boti = 0; boti < botsCount; boti++ )
		    {
		        enemy = InstantiateNewEnemy();
		        
		        // The first redBots bots get team 1 and the rest get -1. For example, 5 bots with
		        // redBots 2 give 1, 1, -1, -1, -1.
		        if( redBots > 0 )
		        {
		            curTeam = 1;
		            redBots--;
		        }
                else
                {
                    curTeam = -1;
                }
                    
                
                BallHealthSystem bhs = (BallHealthSystem)enemy.GetComponent(typeof(BallHealthSystem));
		
                bhs.teamNumber = curTeam;
                
                rigidAssign = (RigidAssign)enemy.GetComponent(typeof(RigidAssign));
                rigidAssign.SetHaloToTeam(curTeam);
		            
	            enemysArray.Push(enemy);
		    }
		    
		}
		else
		{
		    for( int i = 0; i < botsCount; i++ )
    		{
    			enemy = InstantiateNewEnemy();
    			
    			enemysArray.Push(enemy);
    		}
		}
		
		GameObject[] ter = GameObject.FindGameObjectsWithTag("Teleport");
		// Sized to the number of objects tagged Teleport, then filled with each one's
		// TeleportScript.
		BaseAIManager.teleportsObjects = (TeleportScript[])new Array(ter.Length).ToBuiltin(typeof(TeleportScript));
		for( int tpi = 0; tpi < BaseAIManager.teleportsObjects.Length; tpi++ )
		    BaseAIManager.teleportsObjects[tpi] = (TeleportScript)ter[tpi].GetComponent(typeof(TeleportScript));
		
		createBonusesPositions();
		
		NetCommonDatas cndts = FindObjectOfType(typeof(NetCommonDatas)) as NetCommonDatas;
		
		if( cndts != null )
		    cndts.UpdateWarBalls();
		
		RigidAssign curEnemyRigidAssign = null;
		
		bool flagInitPositionSetted = false;
		// Polls once per frame. The bots are not initialized until every one has its initial
		// position set.
		while( !flagInitPositionSetted )
		{
		    int ei;
		    for( ei = 0; ei < enemysArray.length; ei++ )
    		{
    			GameObject curEnemy = (GameObject)enemysArray[ei];
    			curEnemyRigidAssign = (RigidAssign)curEnemy.GetComponent(typeof(RigidAssign));
    			
    			if(!curEnemyRigidAssign.initialPositionSet)
    			    break;
    		}
    		
    		// ei reaches the length only when no bot broke out early. An empty bot list passes on
    		// the first check.
    		flagInitPositionSetted = (ei == enemysArray.length);
		    yield return null;
		}
		
		foreach(GameObject enemyTransform in enemysArray )
		{
		    // This runs after positions are settled, because Initialize looks up the closest
		    // waypoint and round point from the bot's current position.
		    CommonBotInitialization(enemyTransform);
		}
		
		
		if( GamePlayOptions.isDominationGame )
		    StartCoroutine(DominationMainLoop());
		else
		    StartCoroutine(MainLoop());
	}
	
	public override void Main () {

	}

}
