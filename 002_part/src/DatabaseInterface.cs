/*
 * Keeps two local high-score tables in PlayerPrefsAM, one for campaign and one for network
 * deathmatch, each stored as per-slot name, ID and points keys under its own prefix. Every score
 * goes through SaveCellToBD, which loads slots 0–10 plus a blank spare row, updates or appends the
 * incoming cell, sorts by points and writes slots 0–10 back through SaveTenCellsToBD. Campaign
 * scores are first kept as a best per level, and the table row holds the sum over 32 levels. The
 * constructor seeds both tables with bot rows when network slot 0 has no ID, and the static UID
 * marks the local player's row.
 */
using UnityEngine;
using System;



[System.Serializable]
public class DatabaseInterface  {
	
	/// <summary>
	/// Identifies the local player's row; SaveCellToBD and both position lookups compare playerID
	/// against it, and being static it is reassigned for everyone whenever an instance is built.
	/// </summary>
	public static string UID;
	
	public DatabaseInterface() {
		
		
		UID = System.Guid.NewGuid().ToString();

		
		// A GUID is read back from the stored key or, on first run, saved there; the value left in
		// UID after the next line is the device identifier from iPhoneSettings.
		UID = PlayerPrefsAM.GetString("am_iw_unique_identifier", UID);
		PlayerPrefsAM.SetString("am_iw_unique_identifier", UID);
		UID = iPhoneSettings.uniqueIdentifier;
		
		// An empty ID in network slot 0 is taken as a fresh install: per-level campaign bests for
		// levels 0–31 are zeroed and both tables are seeded.
		if(GetNetworkCellAtIndex(0).playerID == String.Empty)  //if base is empty
		{
			for(int i = 0; i < 32; i++)
				PlayerPrefsAM.SetInt(COMPAIGN_NAME_KEY + "Level_" + i, 0);
			
			// Campaign rows are written straight into slots 0–9, already in descending points, so
			// no sort is involved.
			SaveCampaignCellAtIndex(new DatabaseCell(0, 20000, "bot4", GAME_MODS.DM, "Slicky"), 0);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 17500, "bot3", GAME_MODS.DM, "Hamster"), 1);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 12500, "bot2", GAME_MODS.DM, "Looser"), 2);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 10000, "bot6", GAME_MODS.DM, "Redneck"), 3);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 8500, "bot7", GAME_MODS.DM, "Sonny"), 4);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 7000, "bot8", GAME_MODS.DM, "Gilly"), 5);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 5000, "bot9", GAME_MODS.DM, "Dummy"), 6);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 2500, "bot5", GAME_MODS.DM, "Imp"), 7);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 1000, "bot0", GAME_MODS.DM, "Newbie"), 8);
			SaveCampaignCellAtIndex(new DatabaseCell(0, 500, "bot1", GAME_MODS.DM, "Rookie"), 9);
			
			// Network rows go through SaveNetwork, so SaveCellToBD sorts them whatever order they
			// are added in.
			SaveNetwork(new DatabaseCell(0, 1000, "bot0", GAME_MODS.DM, "Newbie"));
			SaveNetwork(new DatabaseCell(0, 500, "bot1", GAME_MODS.DM, "Rookie"));
			SaveNetwork(new DatabaseCell(0, 12500, "bot2", GAME_MODS.DM, "Looser"));
			SaveNetwork(new DatabaseCell(0, 17500, "bot3", GAME_MODS.DM, "Hamster"));
			SaveNetwork(new DatabaseCell(0, 20000, "bot4", GAME_MODS.DM, "Slicky"));
			SaveNetwork(new DatabaseCell(0, 2500, "bot5", GAME_MODS.DM, "Imp"));
			SaveNetwork(new DatabaseCell(0, 10000, "bot6", GAME_MODS.DM, "Redneck"));
			SaveNetwork(new DatabaseCell(0, 8500, "bot7", GAME_MODS.DM, "Sonny"));
			SaveNetwork(new DatabaseCell(0, 7000, "bot8", GAME_MODS.DM, "Gilly"));
			SaveNetwork(new DatabaseCell(0, 5000, "bot9", GAME_MODS.DM, "Dummy"));
			// The player's zero-point row lands in spare slot 11 and, with the strict comparison,
			// does not pass the blank zero-point slot 10; since UID is then not in the top ten,
			// SaveCellToBD puts this row into slot 10, giving ten bots by points followed by ME.
			SaveNetwork(new DatabaseCell(0, 0, UID, GAME_MODS.DM, "ME"));
		}
		
	}
	
	/// <summary>
	/// Slot n of a table is stored as prefix+"NAME_"+n, prefix+"ID_"+n and prefix+"PONTS_"+n;
	/// campaign level bests use the campaign prefix+"Level_"+n.
	/// </summary>
	private static string NETWORK_NAME_KEY = "am_iw_NetRecords_";
	private static string COMPAIGN_NAME_KEY = "am_iw_CompRecords_";
	
	/// <summary>
	/// Only a score above the stored best for cell.levelNumber changes anything; the passed cell is
	/// then rewritten in place with CAMPAIGN mode and the sum of all 32 level bests, e.g. bests of
	/// 300 and 450 with every other level at 0 give a table score of 750.
	/// </summary>
	public virtual void SaveCampaign(DatabaseCell cell) {
		int points = PlayerPrefsAM.GetInt(COMPAIGN_NAME_KEY + "Level_" + cell.levelNumber, 0);
		if (cell.points > points) {
			PlayerPrefsAM.SetInt(COMPAIGN_NAME_KEY + "Level_" + cell.levelNumber, cell.points);
			int ALLpoints = 0;
			for(int i = 0; i < 32; i++)
				ALLpoints += PlayerPrefsAM.GetInt(COMPAIGN_NAME_KEY + "Level_" + i, 0);
			cell.gameMode = GAME_MODS.CAMPAIGN;
			cell.points = ALLpoints;
			Debug.Log("In SaveCampaign, ALLpoints=" + cell.points);
			SaveCellToBD(cell);
		}
	}

	public virtual void SaveNetwork(DatabaseCell cell) {
		Debug.Log("In SaveNetwork, name = " + cell.playerName + "points=" + cell.points);
		SaveCellToBD(cell);
	}

	/// <summary>
	/// Rebuilds a row from the slot's three campaign keys; a slot never written gives empty name
	/// and ID and 0 points, and levelNumber stays 0.
	/// </summary>
	public virtual DatabaseCell GetCampaignCellAtIndex(int index, GAME_MODS needGameMode ) {
		float points = 0;
		DatabaseCell cell = new DatabaseCell(0, (int)points, string.Empty, GAME_MODS.CAMPAIGN);
		cell.playerName = PlayerPrefsAM.GetString(COMPAIGN_NAME_KEY + "NAME_" + index, string.Empty);
		cell.playerID = PlayerPrefsAM.GetString(COMPAIGN_NAME_KEY + "ID_" + index, string.Empty);
		cell.points = PlayerPrefsAM.GetInt(COMPAIGN_NAME_KEY + "PONTS_" + index, 0);
		
		return cell;
	}

	public virtual DatabaseCell GetCampaignCellAtIndex(int index) {
		return GetCampaignCellAtIndex(index, GAME_MODS.CAMPAIGN);
	}

	/// <summary>
	/// Scans slots 0–10 for the row whose ID equals UID and returns 11 when none matches.
	/// </summary>
	public virtual int GetMyCampaignPosition() {
		for(int i = 0; i < 11; i++)
			if(GetCampaignCellAtIndex(i, GAME_MODS.CAMPAIGN).playerID == UID)
				return i;
		return 11;
	}
	
	public virtual void SaveCampaignCellAtIndex(DatabaseCell cell, int numB) {

		PlayerPrefsAM.SetString(COMPAIGN_NAME_KEY + "NAME_" + numB, cell.playerName);
		PlayerPrefsAM.SetString(COMPAIGN_NAME_KEY + "ID_" + numB, cell.playerID);
		PlayerPrefsAM.SetInt(COMPAIGN_NAME_KEY + "PONTS_" + numB, cell.points);
		
	}

	public virtual DatabaseCell GetNetworkCellAtIndex(int index) {
		return GetNetworkCellAtIndex(index, GAME_MODS.DM);
	}
	
	public virtual int GetMyNetworkPosition() {
		for(int i = 0; i < 11; i++)
			if(GetNetworkCellAtIndex(i).playerID == UID)
				return i;
		return 11;
	}

	
	public virtual DatabaseCell GetNetworkCellAtIndex(int index, GAME_MODS needGameMode ) {
		float points = 0;
		DatabaseCell cell = new DatabaseCell(0, (int)points, string.Empty, GAME_MODS.DM);
		cell.playerName = PlayerPrefsAM.GetString(NETWORK_NAME_KEY + "NAME_" + index, string.Empty);
		cell.playerID = PlayerPrefsAM.GetString(NETWORK_NAME_KEY + "ID_" + index, string.Empty);
		cell.points = PlayerPrefsAM.GetInt(NETWORK_NAME_KEY + "PONTS_" + index, 0);
		
		return cell;
	}

	/// <summary>
	/// Returns the first ten slots of the chosen table; any mode other than CAMPAIGN reads the
	/// network table.
	/// </summary>
	public virtual DatabaseCell[] GetTenCellsFromDB(GAME_MODS mode) {
		DatabaseCell[] resultArray = null;
		resultArray = (DatabaseCell[]) new UnityScript.Lang.Array(10).ToBuiltin(typeof(DatabaseCell));
		int i;
		if(mode == GAME_MODS.CAMPAIGN)
		{
			for(i = 0; i < 10; i++)
				resultArray[i] = GetCampaignCellAtIndex(i);
		}
		else
		{
			for(i = 0; i < 10; i++)
				resultArray[i] = GetNetworkCellAtIndex(i, GAME_MODS.DM);
		}
		
		
		return resultArray;
	}
	
	public virtual void SaveNetworkCellAtIndex(DatabaseCell cell, int numB) {
		
		PlayerPrefsAM.SetString(NETWORK_NAME_KEY + "NAME_" + numB, cell.playerName);
		PlayerPrefsAM.SetString(NETWORK_NAME_KEY + "ID_" + numB, cell.playerID);
		PlayerPrefsAM.SetInt(NETWORK_NAME_KEY + "PONTS_" + numB, cell.points);
		
	}

	/// <summary>
	/// Writes indices 0–10, eleven rows, so the array needs at least 11 elements; each row goes to
	/// the table named by its own gameMode.
	/// </summary>
	public virtual void SaveTenCellsToBD(DatabaseCell[] resultArray) {
		for(int i = 0; i < 11; i++)
		{
			if(resultArray[i].gameMode == GAME_MODS.CAMPAIGN)
				SaveCampaignCellAtIndex(resultArray[i], i);
			else
				SaveNetworkCellAtIndex(resultArray[i], i);
		}
	}
	/// <summary>
	/// Returns a new cell with the same five fields, so rows moved around the working array never
	/// share an instance with the caller's cell.
	/// </summary>
	public virtual DatabaseCell CopyCellFrom(DatabaseCell fromCell) {
		int levelNumber = fromCell.levelNumber;
		int points = fromCell.points;
		string UID = fromCell.playerID;
		GAME_MODS gameMode = fromCell.gameMode;
		string username = fromCell.playerName;
		return new DatabaseCell(levelNumber, points, UID, gameMode, username);
	}
	
	public virtual void SaveCellToBD(DatabaseCell cell) {
		int myPoints = 0;
		GAME_MODS recordingMode = cell.gameMode;

		DatabaseCell[] database = null;
		// Twelve rows: slots 0–10 from storage plus spare slot 11 for a player not yet listed;
		// only 0–10 are written back.
		database = (DatabaseCell[]) new UnityScript.Lang.Array(12).ToBuiltin(typeof(DatabaseCell));
		bool added = false;
		int i;
		
		DatabaseCell myCell = new DatabaseCell(0, (int)myPoints, string.Empty, recordingMode);

		for(i = 0; i < 11; i++)
			if(recordingMode == GAME_MODS.CAMPAIGN)
				database[i] = GetCampaignCellAtIndex(i, recordingMode);
			else
				database[i] = GetNetworkCellAtIndex(i, recordingMode);
		
		i = 11;
		database[i] = new DatabaseCell(0, (int)myPoints, string.Empty, recordingMode);
		
		// myCell keeps the local player's row so it can be put back in slot 10 if the sort pushes
		// it below tenth place.
		if(cell.playerID == UID)
		{
			myCell = CopyCellFrom(cell);
			myCell.playerName = cell.playerName;
		}
		
		// LOOK FOR A PLAYER IN THE DATABASE AND ADD CURRENT POINTS TO HIM
		for(i = 0; i < 12; i++)
		{	
			if(database[i].playerID == cell.playerID)
			{
				// A listed player keeps the higher of stored and new points, but the name is
				// always taken from the incoming cell.
				if( cell.points > database[i].points)
					database[i] = CopyCellFrom(cell);
				database[i].playerName = cell.playerName;
				added = true;
			}
			
			if (database[i].playerID == UID) {
				if(cell.playerID == UID)
					database[i].playerName = cell.playerName;
				myCell = CopyCellFrom(database[i]);
			}
		}
		
		
		// A player found in no row takes spare slot 11 and competes in the sort below.
		if(!added) {
			i = 11;
			database[11] = CopyCellFrom (cell);
		}
		
		
		// Bubble sort into descending points: each pass walks from slot 10 down to 0, swapping
		// neighbours where the upper row has fewer points, e.g. Imp 2500 at slot 9 and ME 3000 at
		// slot 10 trade places; passes repeat until one makes no swap, and equal points never
		// swap, so earlier rows stay ahead on ties.
		bool messedUp = true;
		while (messedUp) {
			messedUp = false;
			
			for(i = 10; i >= 0; i--)
			{
				if(database[i].points < database[i + 1].points)
				{
					DatabaseCell tmp = CopyCellFrom(database[i]);
					database[i] = CopyCellFrom(database[i+1]);
					database[i+1] = CopyCellFrom(tmp);
					messedUp = true;
				}
			}
		}
		
		// If the local player's row is not among slots 0–9 after sorting, it replaces the
		// eleventh-ranked row in slot 10, keeping the player's own score in the saved table.
		added = false;
		for(i = 0; i < 10; i++)
			if(database[i].playerID == UID)
				added = true;
		
		if(!added)
			database[10] = myCell;
  
		SaveTenCellsToBD(database);
		
	}	

}
