/*
 * Shares top-score tables between connected peers. On each new connection, peers queue each other
 * as recipients through SendFirst10CellsTo, which only queues when score sharing is enabled. Two
 * once-per-second pollers drain the queues. SendingScoresToPlayers broadcasts ten DM and ten
 * CAMPAIGN cells tagged with a destination player. SaveToDBDatas keeps only the cells addressed to
 * the local player and queues them, and SavingToDatabaseRemoteCells writes them to the database.
 */
using System;
using UnityEngine;

[Serializable]
public class NetworkDatasExchange : MonoBehaviour
{
	private UnityScript.Lang.Array cellsToSave;
	private UnityScript.Lang.Array playersToSend;

	public virtual void OnPlayerConnected (NetworkPlayer newPlayer)
	{
		Debug.Log("In OnPlayerConnected() to " + newPlayer.ipAddress);
		try
		{
			foreach (NetworkPlayer player in Network.connections)
			{
				if (player == newPlayer)
					Debug.Log("Error! Connection request from existing player!!!");
				else
				{
					// For each pair, each side is asked to send its cells to the other, so scores
					// flow in both directions.
					networkView.RPC("SendFirst10CellsTo",newPlayer,player);
					networkView.RPC("SendFirst10CellsTo",player,newPlayer);
				}
			}
		}
		catch (Exception exc)
		{
			Debug.Log("Exception in OnPlayerConnected");
		}
		//Now send Own!!!!
		SendFirst10CellsTo(newPlayer);
		networkView.RPC("SendFirst10CellsTo", newPlayer,Network.player);

		Debug.Log(GamePlayOptions.database.GetTenCellsFromDB(GAME_MODS.DM));
	}
	
	public virtual void Awake ()
	{
		cellsToSave = new UnityScript.Lang.Array();
		playersToSend = new UnityScript.Lang.Array();
		// Both queues are drained every second, starting one second after Awake.
		InvokeRepeating("SavingToDatabaseRemoteCells",1,1);
		InvokeRepeating("SendingScoresToPlayers",1,1);
   }

	public virtual void SendingScoresToPlayers ()
	{
		NetworkPlayer currentPlayer;
		
		while (playersToSend.length > 0)
		{
			currentPlayer = (NetworkPlayer)playersToSend.Shift();
			DatabaseCell[] sampleCells = GamePlayOptions.database.GetTenCellsFromDB(GAME_MODS.DM);
			int i = 0;
			for (; i < 10; i++)
			{
				// The broadcast reaches all other peers, and the destPlayer argument makes only
				// the addressed peer store the cell. Mode 0 and 3 are cast to GAME_MODS on
				// receipt. The loop reads exactly ten cells.
				networkView.RPC("SaveToDBDatas",RPCMode.Others,currentPlayer,sampleCells[i].points,sampleCells[i].playerID,0,sampleCells[i].playerName);
			}
			sampleCells = GamePlayOptions.database.GetTenCellsFromDB(GAME_MODS.CAMPAIGN);
			i = 0;
			for (; i < 10; i++)
			{
				networkView.RPC("SaveToDBDatas",RPCMode.Others,currentPlayer,sampleCells[i].points,sampleCells[i].playerID,3,sampleCells[i].playerName);
			}
		}
	}

	//Save in database cells, recieved remotly, 
	public virtual void SavingToDatabaseRemoteCells ()
	{
		while (cellsToSave.length > 0)
		{
			DatabaseCell cellToSave = (DatabaseCell)cellsToSave.Shift();
			GamePlayOptions.database.SaveCellToBD(cellToSave);
		}
	}
	
   [RPC]
   public virtual void SendFirst10CellsTo (NetworkPlayer remotePlayer)
	{
		if (GUIManagerMainScene.GetScoreSharing())
		{
			Debug.Log("In SendFirst10CellsTo " + remotePlayer.ipAddress);
			playersToSend.Add(remotePlayer);
		}
	}
	
   [RPC]
	public virtual void SaveToDBDatas (NetworkPlayer destPlayer,int points,string playerID,int gameMode,string playerName)
	{
		if (Network.player == destPlayer && GUIManagerMainScene.GetScoreSharing())
		{
			Debug.Log("In SaveToDBDatas playerID" + playerID + " points = " + points + " mode=" + gameMode);
			DatabaseCell DB_Entry = new DatabaseCell(0,points,playerID,(GAME_MODS)gameMode,playerName);
			cellsToSave.Add(DB_Entry);
		}
	}
}
