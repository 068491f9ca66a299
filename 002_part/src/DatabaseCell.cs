/*
 * Holds one score row (level, points, player and game mode) and converts game modes to and from
 * stored integers. The two converters are inverses for DM, TDM, DOM and CAMPAIGN.
 */
using System;
[Serializable()]
public class DatabaseCell
{
	public int levelNumber;
	public int points;
	public string playerID;
	public GAME_MODS gameMode;
	public string playerName;

	public DatabaseCell ( int _levelNumber, int _points, string _playerID, GAME_MODS _gameMode )
	{
		levelNumber = _levelNumber;
		points = _points;
		playerID = _playerID;
		gameMode = _gameMode;
		// Without a separate name, the player ID also serves as the display name.
		playerName = _playerID;
	}
	public DatabaseCell ( int _levelNumber, int _points, string _playerID, GAME_MODS _gameMode, string _playerName)
	{
		levelNumber = _levelNumber;
		points = _points;
		playerID = _playerID;
		gameMode = _gameMode;
		playerName = _playerName;
		Console.WriteLine(playerName + " id=" + playerID + " p = " + points);
	}
	public static int GameModToInt(GAME_MODS gameMode)
	{
		int int_gameMode = 0;
		// Mapping: DM→0, TDM→1, DOM→2, CAMPAIGN→3. Any other mode falls through and gives 0.
		switch (gameMode)
		{
			case GAME_MODS.DM:
					int_gameMode = 0;
					break;
			case GAME_MODS.TDM:
					int_gameMode = 1;
					break;
			case GAME_MODS.DOM:
					int_gameMode = 2;
					break;
			case GAME_MODS.CAMPAIGN:
					int_gameMode = 3;
					break;
		}
		return int_gameMode;
	}
	public static GAME_MODS IntToGameMod(int gameMode)
	{
		GAME_MODS e_gameMode = GAME_MODS.DM;
		// Integers outside 0 to 3 leave the default, so 7 becomes DM.
		switch (gameMode)
		{
			case 0:
					e_gameMode = GAME_MODS.DM;
					break;
			case 1:
					e_gameMode = GAME_MODS.TDM;
					break;
			case 2:
					e_gameMode = GAME_MODS.DOM;
					break;
			case 3:
					e_gameMode = GAME_MODS.CAMPAIGN;
					break;
		}
		return e_gameMode;
	}
	public override string ToString()
	{
		string a = string.Empty;

		a += "DatabaseCell(";
		a += "levelNumber: " + levelNumber + ", ";
		a += "points: " + points + ", ";
		a += "playerID: " + playerID + ", ";
		a += "gameMode: " + gameMode + ", ";
		a += "playerName: " + playerName;
		a += ")";
		return a;
	}
}
