/*
 * Keeps the lists of balls on a networked level and answers lookups over them. FindAllWarBalls
 * rebuilds the combined list of human players and bots, the per-team lists and a view-ID table. It
 * then pushes the list to NetCommonDatas, to each ball's RigidAssign on the server, and to the
 * server or client UDP manager. The lookup methods read these lists, so it must run before them.
 * The server also splits bot creation across machines through RPCs, and bonus removal and result
 * saving are mirrored on the other peers by RPC handlers.
 */
using System;
using System.Collections;
using UnityEngine;

//a class for target object list management
[Serializable]
public class NetworkManager : MonoBehaviour
{
    public Rigidbody[] bullets;
    /// <summary>
    /// Shared by all instances and replaced with an empty array in Awake, so shots registered
    /// earlier are dropped when a manager wakes.
    /// </summary>
    public static UnityScript.Lang.Array liveShots;

    public GameObject NetworkCommonPrefab;

    // Array with balls on level
    public GameObject[] warBalls;
    /// <summary>
    /// Maps each ball's network view ID string to its GameObject; it is null until FindAllWarBalls
    /// has run, so the view-ID lookups below need that call first.
    /// </summary>
    public Hashtable warBallsByViewID;

    // Separate array with balls on level
    private GameObject[] redBalls;
    private GameObject[] blueBalls;

    private int nameIter = 1;

    private GameObject[] allBots;

    private NetAIManager NetAIM;

    public virtual void Awake()
    {
        NetAIM = (NetAIManager)FindObjectOfType(typeof(NetAIManager));
        liveShots = new UnityScript.Lang.Array();
    }

    public virtual void Start()
    {
        if (Network.isServer) // Instantiate special game object, which will spawn all neccessary networking staff on all clients
        {
            Network.Instantiate(NetworkCommonPrefab, Vector3.zero, Quaternion.identity, 0);
        }
    }

    public virtual void FindAllWarBalls()
    {
        GameObject[] ai = GameObject.FindGameObjectsWithTag("Enemy");
        // The bot array is only replaced when the "Enemy" count changes or one of its bots was
        // destroyed.
        if (allBots == null)
        {
            allBots = (GameObject[])new UnityScript.Lang.Array((IEnumerable)ai).ToBuiltin(typeof(GameObject));
        }
        else if (allBots.Length != ai.Length || Array.Exists(allBots, bot => bot == null))
        {
            allBots = (GameObject[])new UnityScript.Lang.Array((IEnumerable)ai).ToBuiltin(typeof(GameObject));
        }

        // Human players come first in warBalls, followed by the cached bots.
        UnityScript.Lang.Array emberAi = new UnityScript.Lang.Array((IEnumerable)GameObject.FindGameObjectsWithTag("Player"));

        emberAi = emberAi.Concat((ICollection)allBots);

        warBalls = (GameObject[])emberAi.ToBuiltin(typeof(GameObject));

        NetCommonDatas NCD = (NetCommonDatas)FindObjectOfType(typeof(NetCommonDatas));
        if (NCD != null)
            NCD.UpdateAllBalls(warBalls);
        else
            Debug.Log("NCD is null in FindAllWarBalls!!!");

        if (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
        {
            UnityScript.Lang.Array redArr = new UnityScript.Lang.Array();
            UnityScript.Lang.Array blueArr = new UnityScript.Lang.Array();

            foreach (GameObject _ball in warBalls)
            {
                // Every ball needs a BallHealthSystem here, since its team number decides the list
                // it joins.
                BallHealthSystem _ballHealthSystem = (BallHealthSystem)_ball.GetComponent(typeof(BallHealthSystem));
                if (_ballHealthSystem.teamNumber == 1)
                {
                    redArr.Add(_ball);
                }
                else
                {
                    blueArr.Add(_ball);
                }
            }

            redBalls = (GameObject[])redArr.ToBuiltin(typeof(GameObject));
            blueBalls = (GameObject[])blueArr.ToBuiltin(typeof(GameObject));
        }

        Debug.Log("In FindAllWarBalls() warBalls.length = " + warBalls.Length);

        warBallsByViewID = new Hashtable();

        foreach (GameObject ball in warBalls)
        {
            // Hashtable.Add throws on an existing key, so two balls with the same view ID string
            // stop the rebuild here, after the lists above are already set.
            warBallsByViewID.Add(ball.networkView.viewID.ToString(), ball);
        }

        // The count includes bots as well as human players.
        UDPConnectionGUI.CurrentConnectedPlayers = warBalls.Length;

        if (Network.isServer)
        {
            foreach (GameObject ball in warBalls)
            {
                RigidAssign rAssign = (RigidAssign)ball.GetComponent(typeof(RigidAssign));
                rAssign.updateWarBalls();
            }
        }

        // Only one of the two UDP managers is fed, depending on whether this peer is the server.
        if (Network.isServer)
        {
            GameSingleton.ServerUDPM.RecollectAllObjects(warBalls);
        }
        else
        {
            GameSingleton.ClientUDPM.RecollectAllObjects(warBalls);
        }
    }

    /// <summary>
    /// Team 0 gets all balls. Team 1 gets blueBalls, the balls whose team isn't 1, and any other
    /// number gets redBalls, the team 1 balls; with teams numbered 1 and 2, each team gets the
    /// other side's list.
    /// </summary>
    public virtual GameObject[] getTargetsObjectsForTeam(int teamNumber)
    {
        if (teamNumber == 0)
        {
            return warBalls;
        }
        else if (teamNumber == 1)
        {
            return blueBalls;
        }
        else
        {
            return redBalls;
        }
    }

    public virtual Transform findClosestPlayerTo(Vector3 pos, int teamNumber)
    {
        // An empty list triggers a rebuild, but this call still returns null; only the next call
        // sees the fresh list.
        if (warBalls == null || warBalls.Length == 0)
        {
            FindAllWarBalls();
            return null;
        }

        GameObject[] toSearch;
        if (teamNumber == 0)
        {
            toSearch = warBalls;
        }
        else if (teamNumber == 1)
        {
            toSearch = blueBalls;
        }
        else
        {
            toSearch = redBalls;
        }

        float minDist = Mathf.Infinity;
        Transform closestPlayer = null;

        foreach (GameObject ball in toSearch)
        {
            if (ball != null)
            {
                BallHealthSystem _BallHealthSystem = (BallHealthSystem)ball.GetComponent(typeof(BallHealthSystem));
                // Balls whose body object is inactive are passed over.
                if (!(_BallHealthSystem.bodyObject.active)) continue;

                float dist = Vector3.Distance(pos, ball.transform.position);

                // A distance of zero is skipped, so a caller that passes its own position doesn't
                // find itself.
                if (dist != 0 && dist < minDist)
                {
                    closestPlayer = ball.transform;
                    minDist = dist;
                }
            }
            else
            {
                // A destroyed entry means the list is stale: it is rebuilt and null is returned,
                // discarding any match found so far.
                FindAllWarBalls();
                return null;
            }
        }

        return closestPlayer;
    }

    /// <summary>
    /// Picks the next target around pos, turning from currentTarget in the chosen direction.
    /// Candidates are balls in the team list within radiusForTargeting, not at pos and not at
    /// currentTarget's position. Angles come from Atan2 of the z and x offsets. With isCW, the
    /// candidate whose angle is larger by the smallest step below PI wins; otherwise the one whose
    /// angle is smaller by the smallest step. Example: current at 0 rad and candidates at 0.5 and
    /// 1.2 rad, isCW true picks the 0.5 one. The result is null when none qualifies.
    /// </summary>
    public virtual Transform findClosestNextPlayer(Vector3 pos, float radiusForTargeting, Transform currentTarget, bool isCW, int teamNumber)
    {
        GameObject[] toSearch = null;
        if (teamNumber == 0)
        {
            toSearch = warBalls;
        }
        else if (teamNumber == 1)
        {
            toSearch = blueBalls;
        }
        else
        {
            toSearch = redBalls;
        }

        UnityScript.Lang.Array availablePlayers = new UnityScript.Lang.Array();

        foreach (GameObject ball in toSearch)
        {
            float dist = Vector3.Distance(pos, ball.transform.position);
            if (ball.transform.position != currentTarget.position && dist != 0 && dist < radiusForTargeting) availablePlayers.Add(ball.transform);
        }

        Vector3 relat = currentTarget.position - pos;
        float oldAngle = Mathf.Atan2(relat.z, relat.x);
        float minAngle = Mathf.PI;
        Transform result = null;

        Debug.Log("In availablePlayers " + availablePlayers.length + " items. isCW = " + isCW);

        foreach (Transform targ in availablePlayers)
        {
            relat = targ.position - pos;
            float newAngle = Mathf.Atan2(relat.z, relat.x);

            if (isCW && newAngle - oldAngle > 0 && newAngle - oldAngle < minAngle ||
                !isCW && oldAngle - newAngle > 0 && !(oldAngle - newAngle >= minAngle))
            {
                minAngle = (isCW ? 1 : -1) * (newAngle - oldAngle);
                result = targ;
            }
        }

        return result;
    }

    public virtual void addToLivingShots(NetCleanUp newShot)
    {
        liveShots.Add(newShot);
    }

    public virtual void DestructBonus(string bonusTag, Vector3 bonusPosition)
    {
        // The position goes as three floats, and the handler on each other peer rebuilds the
        // vector.
        networkView.RPC("RPCDestructBonus", RPCMode.Others, bonusTag, bonusPosition.x, bonusPosition.y, bonusPosition.z);
    }

    /// <summary>
    /// Runs on the server. Team modes first settle the team sizes. A side whose human count is more
    /// than half the player count keeps that count as its total, and the other side gets the rest;
    /// otherwise red takes the rounded-down half. Example: 8 players with 1 red and 1 blue human
    /// gives redAll 4 and blueAll 4.
    /// </summary>
    public virtual void CreatingBotsInServer()
    {
        if (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
        {
            if (NetworkOptions.redPlayers > (NetworkOptions.NetGamePlayersCount / 2))
            {
                NetworkOptions.redAll = NetworkOptions.redPlayers;
                NetworkOptions.blueAll = NetworkOptions.NetGamePlayersCount - NetworkOptions.redAll;
            }
            else if (NetworkOptions.bluePlayers > (NetworkOptions.NetGamePlayersCount / 2))
            {
                NetworkOptions.blueAll = NetworkOptions.bluePlayers;
                NetworkOptions.redAll = NetworkOptions.NetGamePlayersCount - NetworkOptions.blueAll;
            }
            else
            {
                NetworkOptions.redAll = NetworkOptions.NetGamePlayersCount / 2;
                NetworkOptions.blueAll = NetworkOptions.NetGamePlayersCount - NetworkOptions.redAll;
            }

            // Each client hosts one human plus botsOnPlayer bots, and the server takes what is
            // left after its own human. Example: 8 players and 1 client gives 8 / 2 - 1 = 3 bots
            // per client and 8 - 2 - 3 = 3 on the server.
            int botsOnPlayer = Mathf.FloorToInt(NetworkOptions.NetGamePlayersCount / (Network.connections.Length + 1) - 1);
            int botsOnServer = NetworkOptions.NetGamePlayersCount - (Network.connections.Length + 1) - botsOnPlayer * Network.connections.Length;

            Debug.Log("botsOnPlayer = " + botsOnPlayer +
                "; botsOnServer = " + botsOnServer +
                "; NetworkOptions.redAll = " + NetworkOptions.redAll +
                "; NetworkOptions.redPlayers = " + NetworkOptions.redPlayers +
                "; NetworkOptions.blueAll = " + NetworkOptions.blueAll +
                "; NetworkOptions.bluePlayer = " + NetworkOptions.bluePlayers);

            int _redBots = 0;
            int _blueBots = 0;

            // These are the red bots still needed. Clients are served first: each takes as many
            // red bots as its share holds and fills the rest with blue. Continuing the example, 4
            // - 1 = 3 red bots are needed, so the client gets 3 red and 0 blue, leaving none.
            int tempBotCount = NetworkOptions.redAll - NetworkOptions.redPlayers;

            foreach (NetworkPlayer player in Network.connections)
            {
                if (tempBotCount > botsOnPlayer)
                {
                    _redBots = botsOnPlayer;
                    _blueBots = 0;
                    tempBotCount = tempBotCount - _redBots;
                }
                else if (tempBotCount > 0)
                {
                    _redBots = tempBotCount;
                    _blueBots = botsOnPlayer - tempBotCount;
                    tempBotCount = 0;
                }
                else
                {
                    _redBots = 0;
                    _blueBots = botsOnPlayer;
                }
                // Each client gets its own counts, sent to that player only.
                networkView.RPC("RPCInstantiateBots", player, botsOnPlayer, _redBots, _blueBots);
            }

            // The server's share is given whatever red demand the clients left.
            if (tempBotCount > botsOnServer)
            {
                _redBots = botsOnServer;
                _blueBots = 0;
                tempBotCount = tempBotCount - _redBots;
            }
            else if (tempBotCount > 0)
            {
                _redBots = tempBotCount;
                _blueBots = botsOnServer - tempBotCount;
                tempBotCount = 0;
            }
            else
            {
                _redBots = 0;
                _blueBots = botsOnServer;
            }

            // The server creates its share locally through the AI manager's coroutine; in the
            // example that is 0 red and 3 blue, which with the blue human makes blueAll 4.
            NetAIM.StartCoroutine(NetAIM.CreateBotsInCount(botsOnServer, this, _redBots, _blueBots));
        }
        else
        {
            int botsOnPlayer2 = Mathf.FloorToInt(NetworkOptions.NetGamePlayersCount / (Network.connections.Length + 1) - 1);
            int botsOnServer2 = NetworkOptions.NetGamePlayersCount - (Network.connections.Length + 1) - botsOnPlayer2 * Network.connections.Length;

            Debug.Log("botsOnPlayer = " + botsOnPlayer2 +
                "; botsOnServer = " + botsOnServer2);

            // Outside team modes, every other peer gets the same count with no red or blue split.
            networkView.RPC("RPCInstantiateBots", RPCMode.Others, botsOnPlayer2, 0, 0);

            NetAIM.StartCoroutine(NetAIM.CreateBotsInCount(botsOnServer2, this, 0, 0));
        }
    }

    /// <summary>
    /// An unknown ID is logged and gives Vector3.zero, the same value as a ball standing at the
    /// origin.
    /// </summary>
    public virtual Vector3 getPositionByNetworkViewIDString(string _viewID)
    {
        GameObject targetBall = null;

        if (warBallsByViewID.ContainsKey(_viewID))
        {
            targetBall = (GameObject)warBallsByViewID[_viewID];
            return targetBall.transform.position;
        }
        else
        {
            Debug.LogError("Don't find _viewID=" + _viewID + " in warBallsByViewID");
            return Vector3.zero;
        }
    }

    /// <summary>
    /// An unknown ID is logged and gives an empty string.
    /// </summary>
    public virtual string getNameByNetworkViewID(string _viewID)
    {
        GameObject targetBall = null;
        if (warBallsByViewID.ContainsKey(_viewID))
        {
            targetBall = (GameObject)warBallsByViewID[_viewID];
            return targetBall.name;
        }
        else
        {
            Debug.LogError("Don't find _viewID=" + _viewID.ToString() + " in warBallsByViewID");
            return string.Empty;
        }
    }

/////Replication commands

    [RPC]
    public virtual void RPCDestructBonus(string bonusTag, float bonusPositionX, float bonusPositionY, float bonusPositionZ, NetworkMessageInfo info)
    {
        Vector3 bonusPosition = new Vector3(bonusPositionX, bonusPositionY, bonusPositionZ);
        Transform destroyBonusTransform = null;

        // A bonus is matched by tag and position. Unity's Vector3 equality allows only a tiny
        // difference, so the coordinates must arrive almost exact. The first match is destroyed
        // and the method returns at once.
        GameObject[] findedBonuses = GameObject.FindGameObjectsWithTag(bonusTag);
        for (int h = 0; h < findedBonuses.Length; ++h)
        {
            if (findedBonuses[h].transform.position == bonusPosition)
            {
                BonusLogic bns = (BonusLogic)findedBonuses[h].GetComponent(typeof(BonusLogic));
                bns.SimpleDestroyBonus();
                destroyBonusTransform = findedBonuses[h].transform;
                return;
            }
        }
        NetAIM.refreshBonusesPositions(destroyBonusTransform);
    }

    [RPC]
    public virtual void RPCInstantiateBots(int botsCount, int redBots, int blueBots)
    {
        // The server creates its own bots in CreatingBotsInServer, so it ignores this call.
        if (Network.isServer == false)
        {
            NetAIM.StartCoroutine(NetAIM.CreateBotsInCount(botsCount, this, redBots, blueBots));
        }
    }

    public virtual void SaveToDBNetResult(int points, string playerID, string playerName, GAME_MODS gameMode)
    {
        // The game mode travels as an int, and the handler turns it back with IntToGameMod.
        networkView.RPC("RPCSaveToDBNetResult", RPCMode.Others, points, playerID, playerName, DatabaseCell.GameModToInt(gameMode));
    }

    [RPC]
    public virtual void RPCSaveToDBNetResult(int points, string playerID, string playerName, int gameMode)
    {
        // Each receiving peer saves the result to its own database.
        DatabaseCell cell = new DatabaseCell(0, points, playerID, DatabaseCell.IntToGameMod(gameMode), playerName);
        GamePlayOptions.database.SaveNetwork(cell);
    }
}
