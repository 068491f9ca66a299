// The "MainMenu" scene: the main menu's manager with its menus, the GameManager and what the menu's scripts look up.
using UnityEngine;

public static partial class Scenes
{
	static void MainMenu()
	{
		AddGameManager();
	}
}
