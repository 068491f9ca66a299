// The scenes that the scripts load, built in code: each holds only what its scripts look up.
using System.Text.RegularExpressions;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Setting: where UDPConnectionGUI announces a hosted game.</summary>
	public static string broadcastAddress = "127.0.0.1";
	static bool registered;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		PlayerLoop.AddScene("Splash", Splash);
		PlayerLoop.AddScene("MainMenu", MainMenu);
		RegisterLevels();
		RegisterNetLevels();
	}

	/// <summary>Scene 0: the vendor, publisher and developer images from the package, then the menu.</summary>
	static void Splash()
	{
		GameObject loader = new GameObject("AndroidLoader");
		loader.transform.position = new Vector3(0.5f, 0.5f, 0);
		loader.AddComponent<GUITexture>();
		loader.AddComponent<AndroidLoader>().sceneName = "MainMenu";
	}

	/// <summary>The arenas, in the order of UpdateJoinList._levelList; each also loads as its "NET" twin.</summary>
	public static readonly string[] levels = { "level_01_nik", "level_02s", "level_03s", "level_04s", "level_01m", "level_02m", "level_03m", "level_04m", "level_05m" };
	public const int maxPlayers = 8;
	/// <summary>The campaign's bots, named as the seeded score tables name their five lowest.</summary>
	static readonly string[] campaignBots = { "Newbie", "Rookie", "Imp", "Dummy", "Gilly" };

	/// <summary>The GameManager with its level lists, as the menus and the levels carry it.</summary>
	static GameManager AddGameManager()
	{
		GameObject holder = new GameObject("GameManager");
		GameManager manager = holder.AddComponent<GameManager>();
		manager.quickDeathMatchLevels = Items(holder, "loadLevel", "");
		manager.quickTeamDeathMatchLevels = Items(holder, "loadTeamLevel", "");
		manager.quickDominationLevels = Items(holder, "loadDominationLevel", "");
		manager.hostDeathMatchLevels = Items(holder, "start_server", "NET");
		manager.hostTeamDeathMatchLevels = Items(holder, "start_server_team", "NET");
		manager.hostDominationLevels = Items(holder, "start_server_domination", "NET");
		// A campaign level plays as its first hint, the briefing, says: on the arena of its map, which
		// the hint's icon (26 and up) names, in its game type, against its enemies (no allies, so no
		// red bots), to its victory conditions; a limit the briefing doesn't name is 0, no limit.
		manager.campaignLevels = new MenuItemScript[CampaignHints.list.Length];
		for (int i = 0; i < manager.campaignLevels.Length; i++)
		{
			CampaignHint briefing = CampaignHints.list[i].list[0];
			string action = briefing.content.Contains("TEAM DEATHMATCH") ? "loadTeamLevel" : briefing.content.Contains("DOMINATION") ? "loadDominationLevel" : "loadLevel";
			MenuItemScript item = Item(holder, action, levels[(briefing.iconId - 26) % levels.Length]);
			item.isCampaignView = true;
			item.campaignLevelNumber = i;
			item.easyBotsInLevel = Number(briefing.content, @"ENEMIES: (\d+)");
			item.botsNames = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Take(campaignBots, item.easyBotsInLevel));
			item.FragsAmount = Number(briefing.content, @"(\d+) FRAGS");
			item.DominationPoints = Number(briefing.content, @"(\d+) POINT");
			item.TimeAmount = 60 * Number(briefing.content, @"(\d+) MINUTES");
			manager.campaignLevels[i] = item;
		}
		return manager;
	}

	/// <summary>The number that the pattern's group finds in the text, or 0.</summary>
	static int Number(string text, string pattern)
	{
		Match match = Regex.Match(text, pattern);
		return match.Success ? int.Parse(match.Groups[1].Value) : 0;
	}

	static MenuItemScript[] Items(GameObject holder, string action, string suffix)
	{
		MenuItemScript[] items = new MenuItemScript[levels.Length];
		for (int i = 0; i < levels.Length; i++) items[i] = Item(holder, action, levels[i] + suffix);
		return items;
	}

	static MenuItemScript Item(GameObject holder, string action, string level)
	{
		GameObject go = new GameObject(action + " " + level);
		go.transform.parent = holder.transform;
		MenuItemScript item = go.AddComponent<MenuItemScript>();
		item.action = action;
		item.levelToLoad = level;
		item.maxAllowedPlayersAmount = maxPlayers;
		return item;
	}
}
