/*
 * Holds the menu entries that start campaign, quick and hosted levels, and exposes static starters
 * that reach them through the _gameManager set in Awake. Each starter checks its arguments and
 * picks a MenuItemScript by mode and level. It writes bot and limit settings into that entry,
 * calls its TouchUp and returns the AsyncOperation it gives back. After a start, Reset nulls every
 * level array, so later starter calls on the same instance return null.
 */
using System;
using UnityEngine;

[System.Serializable]
public class GameManager : MonoBehaviour
{
	public MenuItemScript[] campaignLevels;
	public MenuItemScript[] quickDeathMatchLevels;
	public MenuItemScript[] quickTeamDeathMatchLevels;
	public MenuItemScript[] quickDominationLevels;
	public MenuItemScript[] hostDeathMatchLevels;
	public MenuItemScript[] hostTeamDeathMatchLevels;
	public MenuItemScript[] hostDominationLevels;
	[HideInInspector]
	public static GameManager _gameManager;
	
	
	public virtual void Awake()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		_gameManager = this;
	}
	
	/// <summary>
	/// Exactly one of the easy, medium and hard counts receives botCount, and the other two become
	/// 0. For domination the limit goes to DominationPoints, otherwise to FragsAmount, and the
	/// unused one is zeroed.
	/// </summary>
	static void SetupLevel(MenuItemScript mi, int botCount, BOT_COMPLEXITY_TYPES botComplexity, int fragORpointLimit, float timeLimit, bool isDom)
	{
		if (botComplexity == BOT_COMPLEXITY_TYPES.EASY_BOT)
			mi.easyBotsInLevel = botCount;
		else
			mi.easyBotsInLevel = 0;
		if (botComplexity == BOT_COMPLEXITY_TYPES.MEDIUM_BOT)
			mi.mediumBotsInLevel = botCount;
		else
			mi.mediumBotsInLevel = 0;
		if (botComplexity == BOT_COMPLEXITY_TYPES.HARD_BOT)
			mi.hardBotsInLevel = botCount;
		else
			mi.hardBotsInLevel = 0;
		mi.TimeAmount = timeLimit;
		if (isDom) {
			mi.DominationPoints = fragORpointLimit;
			mi.FragsAmount = 0;
		} else {
			mi.DominationPoints = 0;
			mi.FragsAmount = fragORpointLimit;
		}
	}
	
	/// <summary>
	/// gameType 0, 1 and 2 select the …DeathMatchLevels, …TeamDeathMatchLevels and
	/// …DominationLevels arrays, quick or host according to isNet. Any other gameType returns 0.
	/// </summary>
	public static int GetMaxAllowedPlayersAmount(int gameType, int levelNumber, bool isNet) {
		int res = 0;
		if (!isNet) {
			switch (gameType) {
				case 0:
					res = _gameManager.quickDeathMatchLevels[levelNumber].maxAllowedPlayersAmount;
					break;
				case 1:
					res = _gameManager.quickTeamDeathMatchLevels[levelNumber].maxAllowedPlayersAmount;
					break;
				case 2:
					res = _gameManager.quickDominationLevels[levelNumber].maxAllowedPlayersAmount;
					break;
			}
		} else {
			switch (gameType) {
				case 0:
					res = _gameManager.hostDeathMatchLevels[levelNumber].maxAllowedPlayersAmount;
					break;
				case 1:
					res = _gameManager.hostTeamDeathMatchLevels[levelNumber].maxAllowedPlayersAmount;
					break;
				case 2:
					res = _gameManager.hostDominationLevels[levelNumber].maxAllowedPlayersAmount;
					break;
			}
		}
		return res;
	}
	
	public static AsyncOperation StartCampaign(int levelNumber, bool isAsync)
  {
    // Hardcoded cap of 32; like the other starters it also checks the array length.
    if (!_gameManager || levelNumber < 0 || levelNumber >= 32 ||
        _gameManager.campaignLevels == null || levelNumber >= _gameManager.campaignLevels.Length)
      return null;
    MenuItemScript mi = (MenuItemScript)_gameManager.campaignLevels[levelNumber].gameObject.GetComponent(typeof(MenuItemScript));
    mi.isAsync = isAsync;
    AsyncOperation ao = mi.TouchUp();
    // Reset runs after TouchUp, so the arrays are cleared only once the chosen entry has been
    // used.
    _gameManager.Reset();
    return ao;
  }

	public static AsyncOperation StartCampaign(int levelNumber)
	{
    return StartCampaign(levelNumber, true);
	}

	/// <summary>
	/// Rejects a gameType outside 0–2 and a negative level, bot count or limit. A level index past
	/// the chosen array, or a null array after Reset, also returns null.
	/// </summary>
	public static AsyncOperation StartQuickGame(int gameType, int levelNumber, int botCount, BOT_COMPLEXITY_TYPES botComplexity, int fragORpointLimit, float timeLimit) 
	{
		if ((gameType < 0) || (gameType >= 3) || (levelNumber < 0) || (botCount < 0) ||
			((fragORpointLimit < 0)) || (timeLimit < 0.0f))
			return null;
		MenuItemScript[] levels = null;
		switch (gameType)
		{
			case 0:
				levels = _gameManager.quickDeathMatchLevels;
				break;
			case 1:
				levels = _gameManager.quickTeamDeathMatchLevels;
				break;
			case 2:
				levels = _gameManager.quickDominationLevels;
				break;
		}
		if ((levels == null) || (levelNumber >= levels.Length))
			return null;
		MenuItemScript mi = levels[levelNumber];
		SetupLevel(mi, botCount, botComplexity, fragORpointLimit, timeLimit, gameType == 2);
		// Team modes put (botCount − 1) / 2 bots on red using integer division: 5 bots give 2 and
		// 4 give 1. 0 bots give 0, because C# truncates −1 / 2 toward zero.
		if (gameType != 0)
			mi.redBotsInLevel = (botCount - 1) / 2;
		else
			mi.redBotsInLevel = 0;
		AsyncOperation ao = mi.TouchUp();
		_gameManager.Reset();
		return ao;
	}

	public static AsyncOperation StartHostGame(int gameType, int levelNumber, int playersCount, int fragORpointLimit, float timeLimit)
	{
		if ((gameType < 0) || (gameType >= 3) || (levelNumber < 0) || playersCount < 0 ||
			((fragORpointLimit < 0)) || (timeLimit < 0.0f))
			return null;
		MenuItemScript[] levels = null;
		switch (gameType)
		{
			case 0:
				levels = _gameManager.hostDeathMatchLevels;
				break;
			case 1:
				levels = _gameManager.hostTeamDeathMatchLevels;
				break;
			case 2:
				levels = _gameManager.hostDominationLevels;
				break;
		}
		if ((levels == null) || (levelNumber >= levels.Length))
			return null;
		MenuItemScript mi = levels[levelNumber];
		// Host games fill the level with playersCount hard bots.
		SetupLevel(mi, playersCount, BOT_COMPLEXITY_TYPES.HARD_BOT, fragORpointLimit, timeLimit, gameType == 2);
		AsyncOperation ao = mi.TouchUp();
		_gameManager.Reset();
		return ao;
	}

	/// <summary>
	/// Dropping the references makes every starter fail its null check until the arrays are
	/// assigned again.
	/// </summary>
	public virtual void Reset()
	{
		campaignLevels = null;
		quickDeathMatchLevels = null;
		quickTeamDeathMatchLevels = null;
		quickDominationLevels = null;
		hostDeathMatchLevels = null;
		hostTeamDeathMatchLevels = null;
		hostDominationLevels = null;
	}
	
	public virtual void Main()
	{
	}
}
