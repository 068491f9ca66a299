/*
 * Keeps a frag scoreboard for every ball as PlayerInformation entries in AllBalls, held in
 * descending frag order. UpdateAllBalls must register the balls before frag changes arrive.
 * IncreaseFragsFor sends RPCIncreaseFragsFor to all peers. Each peer then moves the changed entry
 * to keep the order, recomputes places (per team in team modes) and copies the local player's
 * figures into the summary fields. It sets fragsUpdated for readers to notice.
 */
using System;
using UnityEngine;

[Serializable]
public class NetCommonDatas : MonoBehaviour
{
	public bool fragsUpdated = false;
	public int maxFrags = 0;
	public int preMaxFrags = 0;
	public int myFrags = 0;
	public int myPlace=1;
	public int maxPlace=1;
	/// <summary>
	/// Holds PlayerInformation entries in descending frag order. RPCIncreaseFragsFor keeps that
	/// order one step at a time, and SetPlacesForArray relies on it.
	/// </summary>
	public UnityScript.Lang.Array AllBalls;

	public virtual void Awake ()
	{
		AllBalls = new UnityScript.Lang.Array();
		preMaxFrags = 0;  //For domination this variables  are unused 
		maxFrags = 0;
		myFrags = 0;
		myPlace = 1;
		maxPlace = 1;
	}
	
	public virtual void UpdateAllBalls (GameObject[] warBalls)
	{
		// New balls are compared against a copy taken before adding, and each one is appended at
		// the end of AllBalls.
		UnityScript.Lang.Array oldBalls = new UnityScript.Lang.Array((System.Collections.IEnumerable)AllBalls);
		foreach (GameObject ball in warBalls)
		{
			NetworkViewID ballViewID = ball.networkView.viewID;
			bool alreadyExists = false;
			foreach (PlayerInformation currentBall in oldBalls)
			{
				if (currentBall.networkViewID == ballViewID)
				{
					alreadyExists = true;
					break;
				}
			}
			if (!alreadyExists)
			{
				BallHealthSystem healthSystem = (BallHealthSystem)ball.GetComponent(typeof(BallHealthSystem));
				PlayerInformation newPlayer = new PlayerInformation(ballViewID,ball.tag == "Player",healthSystem);
				AllBalls.Add(newPlayer);
			}
		}
	}
	
	/// <summary>
	/// Searches linearly by view ID. It returns 0 when no entry matches, a value distinct from the
	/// team numbers 1 and -1 used elsewhere.
	/// </summary>
	public virtual int GetTeamNumberOfPlayerWithNetViewID (NetworkViewID playerViewID)
	{
		foreach (PlayerInformation item in AllBalls)
		{
			if (item.networkViewID == playerViewID)
			{
				return item.healthSystem.teamNumber;
			}
		}
		Debug.Log("Don't find player with ID " + playerViewID + " in GetTeamNumberOfPlayerWithNetViewID()");
		return 0;
	}
	
	/// <summary>
	/// Assigns dense ranks to an array sorted by frags from most to fewest, and equal frags share a
	/// place. For example, frags [5,5,3,1] give places [1,1,2,3].
	/// </summary>
	public virtual void SetPlacesForArray (UnityScript.Lang.Array ballsArray)
	{
		PlayerInformation item = null;
		if (ballsArray == null || ballsArray.length == 0) return;
		
		item = (PlayerInformation)ballsArray[0];
		item.place = 1;
		int i = 1;
		for (; i < ballsArray.length; i++)
		{
			item = (PlayerInformation)ballsArray[i];
			PlayerInformation preItem = (PlayerInformation)ballsArray[i - 1];
			if (preItem.frags == item.frags)
			{
				item.place = preItem.place;
			}
			else
			{
				item.place = preItem.place + 1;
			}
		}
		Debug.Log("After setting places in SetPlacesForArray");
		i = 0;
		for (; i < ballsArray.length; i++)
		{
			item = (PlayerInformation)ballsArray[i];
			Debug.Log(i + " : " + item.place);
		}
	}

	public virtual void IncreaseFragsFor (NetworkViewID ballViewID,bool orDecrease)
	{
		Debug.Log("In IncreaseFragsFor");
		// RPCMode.All runs the update on the sender too, so every peer changes its own copy of
		// AllBalls.
		networkView.RPC("RPCIncreaseFragsFor",RPCMode.All,ballViewID,orDecrease);
	}
	
	[RPC]
	public virtual void RPCIncreaseFragsFor (NetworkViewID ballViewID,bool orDecrease)
	{
		Debug.Log("IN RPCIncreaseFragsFor, AllBalls.length = " + AllBalls.length + " ballViewID=" + ballViewID);
		PlayerInformation currentPlayer = null;
		PlayerInformation preCurPlayer = null;
		int i = 0;
		for (; i < AllBalls.length; i++)
		{
			currentPlayer = (PlayerInformation)AllBalls[i];
			if (currentPlayer.networkViewID == ballViewID)
			{
				if (!orDecrease)
				{
					Debug.Log("In RPCIncreaseFragsFor find ball and increase");
					currentPlayer.frags++;
					// Bubbles the incremented entry toward the front while its predecessor has
					// fewer frags. For example, [4,3,3] with index 2 raised to 4 swaps once to
					// [4,4,3], then stops because 4 < 4 is false.
					int x = i - 1;
					for (; x >= 0; x--)
					{
						currentPlayer = (PlayerInformation)AllBalls[x + 1];
						preCurPlayer = (PlayerInformation)AllBalls[x];
						if (preCurPlayer.frags < currentPlayer.frags)
						{
							// The swap places a new PlayerInformation into slot x, carrying over
							// ID, isPlayer, health system, frags and place.
							PlayerInformation tmpPlayer = new PlayerInformation(currentPlayer.networkViewID,currentPlayer.isPlayer,currentPlayer.healthSystem);
							tmpPlayer.frags = currentPlayer.frags;
							tmpPlayer.place = currentPlayer.place;
							AllBalls[x + 1] = preCurPlayer;
							AllBalls[x] = tmpPlayer;
						}
						else
						{
							break;
						}
					}
				}
				else
				{
					// Frags cannot drop below zero. The entry then moves toward the back while the
					// following entry has more frags.
					currentPlayer.frags = Mathf.Max(0,currentPlayer.frags - 1);
					int y = 0;
					y = i + 1;
					for (; y < AllBalls.length; y++)
					{
						currentPlayer = (PlayerInformation)AllBalls[y - 1];
						preCurPlayer = (PlayerInformation)AllBalls[y];
						if (preCurPlayer.frags > currentPlayer.frags)
						{
							PlayerInformation tmpPlayer = new PlayerInformation(currentPlayer.networkViewID,currentPlayer.isPlayer,currentPlayer.healthSystem);
							tmpPlayer.frags = currentPlayer.frags;
							tmpPlayer.place = currentPlayer.place;
							AllBalls[y - 1] = preCurPlayer;
							AllBalls[y] = tmpPlayer;
						}
						else
						{
							break;
						}
					}
				}
				// Only the first entry with a matching ID is changed.
				break;
			}
		}
		Debug.Log("In sort by frag after increase in RPCIncreaseFragsFor:");
		i = 0;
		for (; i < AllBalls.length; i++)
		{
			currentPlayer = (PlayerInformation)AllBalls[i];
			Debug.Log(i + " : " + currentPlayer.frags);
		}
		//After sorting in AllBalls to recalculate places
		if (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
		{
			// The team lists keep AllBalls' order, so places are ranked within each team.
			UnityScript.Lang.Array TeamOneArray = new UnityScript.Lang.Array();
			UnityScript.Lang.Array TeamTwoArray = new UnityScript.Lang.Array();
			i = 0;
			for (; i < AllBalls.length; i++)
			{
				currentPlayer = (PlayerInformation)AllBalls[i];
				if (currentPlayer.healthSystem.teamNumber == 1)
				{
					TeamOneArray.Add(currentPlayer);
				}
				else if (currentPlayer.healthSystem.teamNumber == -1)
				{
					TeamTwoArray.Add(currentPlayer);
				}
				else
				{
					Debug.Log("Error in RPCIncreaseFragsFor - incorrect teamNumber in places calculate");
				}
			}
			SetPlacesForArray(TeamOneArray);
			SetPlacesForArray(TeamTwoArray);
		}
		else
		{
			SetPlacesForArray(AllBalls);
		}
		// maxPlace comes from the last entry. In team modes that is the place within that entry's
		// team.
		currentPlayer = (PlayerInformation)AllBalls[AllBalls.length - 1];
		maxPlace = currentPlayer.place;
		if(GamePlayOptions.isDominationGame)
		{
			i = 0;
			for (; i < AllBalls.length; i++)
			{
				currentPlayer = (PlayerInformation)AllBalls[i];
				//Only for own player update data
				if (!currentPlayer.isPlayer)
				{
					continue;
				}
				// Only the entry owned by this machine's network player writes the local summary.
				if (Network.player == currentPlayer.networkViewID.owner)
				{
					Debug.Log("Player update own frag info!!!!");
					myPlace = currentPlayer.place;
					fragsUpdated = true;
				}
			}
		}
		else if(!GamePlayOptions.isTeamDeathmatch)
		{
			// maxFrags ends as the highest count and preMaxFrags as the next value met that is not
			// above it. For example, [5,5,3] gives max 5 and preMax 5, because ties count.
			preMaxFrags = 0;
			maxFrags = 0;
			i = 0;
			for (; i < AllBalls.length; i++)
			{
				currentPlayer = (PlayerInformation)AllBalls[i];
				if (maxFrags < currentPlayer.frags)
				{
					maxFrags = currentPlayer.frags;
				}
				else
				{
					if (preMaxFrags < currentPlayer.frags)
					{
						preMaxFrags = currentPlayer.frags;
					}
				}
			}
			i = 0;
			for (; i < AllBalls.length; i++)
			{
				currentPlayer = (PlayerInformation)AllBalls[i];
				//Only for own player update data
				if (!currentPlayer.isPlayer)
				{
					continue;
				}
				if (Network.player == currentPlayer.networkViewID.owner)
				{
					Debug.Log("Player update own frag info!!!!");
					myFrags = currentPlayer.frags;
					myPlace = currentPlayer.place;
					fragsUpdated = true;
				}
			}
		}
		else //For TeamDeathmath use command frags
		{
			// In team deathmatch myFrags receives team one's total and maxFrags team two's,
			// whatever the local player's team is.
			int teamOneFrags = 0;
			int teamTwoFrags = 0;
			i = 0;
			for (; i < AllBalls.length; i++)
			{
				currentPlayer = (PlayerInformation)AllBalls[i];
				if (currentPlayer.healthSystem.teamNumber == 1)
				{
					teamOneFrags += currentPlayer.frags;
				}
				else if (currentPlayer.healthSystem.teamNumber == -1)
				{
					teamTwoFrags += currentPlayer.frags;
				}
				else
				{
					Debug.Log("Error in RPCIncreaseFragsFor - incorrect teamNumber");
				}
			}
			i = 0;
			for (; i < AllBalls.length; i++)
			{
				currentPlayer = (PlayerInformation)AllBalls[i];
				//Only for own player update data
				if (!currentPlayer.isPlayer)
				{
					continue;
				}
				if (Network.player == currentPlayer.networkViewID.owner)
				{
					Debug.Log("Player update own frag info!!!!");
					myFrags = teamOneFrags;
					maxFrags = teamTwoFrags;
					myPlace = currentPlayer.place;
					fragsUpdated = true;
				}
			}
		}
		Debug.Log("After Increase frag myPlace=" + myPlace + ";myFrags=" + myFrags + ";maxPlace=" + maxPlace + ";maxFrags=" + maxFrags);
	}
	
	/// <summary>
	/// Overwrites the summary directly without touching AllBalls or places.
	/// </summary>
	[RPC]
	public virtual void RPCSetFrags (int _myFrags,int _maxFrags,int _preMaxFrags,int _myPlace,int _maxPlace)
	{
		myFrags = _myFrags;
		maxFrags = _maxFrags;
		preMaxFrags = _preMaxFrags;
		myPlace = _myPlace;
		maxPlace = _maxPlace;
		fragsUpdated = true;
	}
	
	public virtual void UpdateWarBalls ()
	{
		// Every peer rescans its war balls through NetworkManager.
		networkView.RPC("RPCUpdateWarBalls",RPCMode.All);
	}
	
	[RPC]
	public virtual void RPCUpdateWarBalls ()
	{
		NetworkManager netWarTanksM = (NetworkManager)UnityEngine.Object.FindObjectOfType(typeof(NetworkManager));
		netWarTanksM.FindAllWarBalls();
	}
}
