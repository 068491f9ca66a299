// The "MainMenu" scene: the main menu's manager with its menus, the GameManager and what the menu's scripts look up.
//
// Where the menu's buttons are, in the host's tap coordinates on the default 480x320 screen (y from the bottom):
//   every menu but the start menu: BACK at 55 30 (in the about menu the start menu button is there)
//   start menu: QUICK GAME 240 265, SINGLE PLAYER 240 220, MULTI PLAYER 240 175, SCORES 240 130, OPTIONS 240 85, ABOUT 240 40
//   quick game: game type deathmatch 40 290, team deathmatch 115 290, domination 190 290; these step
//     to their next value on each tap: enemies 115 240 (1 to 7, from 3), difficulty 115 190 (easy,
//     medium, hard), frag limit 115 140 (3 5 10 15 20, from 5; in domination the point limit:
//     50 100 150 200 300, from 100), time limit 115 90 (120 300 600 900 1200 seconds, from 300);
//     the level list: previous 355 235, start the centred level 355 180, next 355 130
//   single player: the campaign list: previous 240 235, start 240 180, next 240 130
//   multi player: HOST WI-FI 240 220 (its list as the quick game's: 355 235/180/130),
//     JOIN WI-FI 240 175 (the games found, as the campaign list: 240 235/180/130)
//   options: score sharing switch 240 270; music 120 210 (off) to 360 210 (full), with arrows
//     at 105 and 375; sound the same at y 150; PLAYER 240 90
//   player: the name 240 270 (then `type NAME`); the icons 0-4 at x 80 160 240 320 400, y 195, 5-9 at y 135
//   scores: campaign 160 290, network 320 290; the table scrolls with a drag between y 140 and 255
// Unpaid (GUIManagerMainScene.GetPurType), the lists start only what they do not show locked: the first two
// arenas, the campaign up to its progress, no hosted game, games joined on the first two arenas.
// A rect below is in the interface's pixels, 960x640 from the screen's centre with y down, relative to its
// parent's rect (a menu's is 0); on this screen its centre (x, y) is tapped at (240 + x / 2, 160 - y / 2).
using UnityEngine;

public static partial class Scenes
{
	const ELEMENT_ID NO_ID = (ELEMENT_ID)(-1);

	static void MainMenu()
	{
		GameManager gameManager = AddGameManager();
		GameObject options = new GameObject("GamePlayOptions");
		GamePlayOptions gamePlayOptions = options.AddComponent<GamePlayOptions>();

		GameObject holder = new GameObject("GUIManagerMainScene");
		AudioSource music = holder.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "menu music" };
		music.loop = true;
		holder.AddComponent<SetMusicValue>();
		GUIManagerMainScene manager = holder.AddComponent<GUIManagerMainScene>();
		manager._audio = music;
		manager.materialList = new[] { new Material { mainTexture = new Texture2D(512, 512) } };
		manager.click = PlayerLoop.Prefab("click");
		manager.click.AddComponent<AudioSource>().clip = new AudioClip { name = "click", length = 0.1f };
		manager.click.AddComponent<SetSoundValue>();
		manager.click.AddComponent<DestroySoundObject>();
		Transform menus = holder.transform;

		Transform start = Menu(menus, ELEMENT_ID.START_MENU);
		Button(start, ELEMENT_ID.QUICK_GAME_BUTTON, -150, -250);
		Button(start, ELEMENT_ID.SINGLE_PLAYER_BUTTON, -150, -160);
		Button(start, ELEMENT_ID.MULTI_PLAYER_BUTTON, -150, -70);
		Button(start, ELEMENT_ID.SCORES_BUTTON, -150, 20);
		Button(start, ELEMENT_ID.OPTIONS_BUTTON, -150, 110);
		Button(start, ELEMENT_ID.ABOUT_BUTTON, -150, 200);

		string[] arenas = new string[levels.Length];
		int[] arenaFrames = new int[levels.Length];
		for (int i = 0; i < levels.Length; i++) { arenas[i] = levels[i].Replace('_', ' '); arenaFrames[i] = i; }

		Transform quick = Menu(menus, ELEMENT_ID.QUICK_MENU);
		for (int i = 0; i < 3; i++) Element<zaltaLinRadioButtonWide>(quick, ELEMENT_ID.GAME_TYPE, -470 + 150 * i, -300, 140, 80).value = i;
		Values(quick, ELEMENT_ID.ENEMIES_COUNT, -200, maxPlayers - 1);
		Values(quick, ELEMENT_ID.ENEMIES_DIFFICULT, -100, 3);
		Values(quick, ELEMENT_ID.FRAG_LIMIT, 0, 5);
		Values(quick, ELEMENT_ID.POINT_LIMIT, 0, 5);
		Values(quick, ELEMENT_ID.TIME_LIMIT, 100, 5);
		List(quick, ELEMENT_ID.LEVELS_LIST, 0, arenas, arenaFrames);
		Button(quick, ELEMENT_ID.BACK_BUTTON, -470, 220);

		// A campaign level shows the picture of its arena.
		string[] campaign = new string[gameManager.campaignLevels.Length];
		int[] campaignFrames = new int[campaign.Length];
		for (int i = 0; i < campaign.Length; i++)
		{
			campaign[i] = "Level " + (i + 1);
			campaignFrames[i] = System.Array.IndexOf(levels, gameManager.campaignLevels[i].levelToLoad);
		}
		Transform single = Menu(menus, ELEMENT_ID.SIGLE_PLAYER_MENU);
		List(single, ELEMENT_ID.CAMPAIGN_LEVELS_LIST, -230, campaign, campaignFrames);
		Button(single, ELEMENT_ID.BACK_BUTTON, -470, 220);

		Transform multi = Menu(menus, ELEMENT_ID.MULTI_PLAYER_MENU);
		Button(multi, ELEMENT_ID.HOST_WIFI_BUTTON_MENU, -150, -160);
		Button(multi, ELEMENT_ID.JOIN_WIFI_BUTTON_MENU, -150, -70);
		Button(multi, ELEMENT_ID.BACK_BUTTON, -470, 220);

		Transform host = Menu(menus, ELEMENT_ID.HOST_WIFI_MENU);
		List(host, ELEMENT_ID.MP_LEVELS_LIST, 0, arenas, arenaFrames);
		Button(host, ELEMENT_ID.BACK_BUTTON, -470, 220);

		// UpdateJoinList fills the list with the games that LookForServer hears of.
		Transform join = Menu(menus, ELEMENT_ID.JOIN_WIFI_MENU);
		zaltaLinList joinList = List(join, ELEMENT_ID.JOIN_LIST, -230, new string[0], new int[0]);
		Button(join, ELEMENT_ID.BACK_BUTTON, -470, 220);

		Transform settings = Menu(menus, ELEMENT_ID.OPTIONS_MENU);
		zaltaLinSwitcher sharing = Element<zaltaLinSwitcher>(settings, ELEMENT_ID.SCORE_SHARING, -100, -260, 200, 80);
		sharing.switcherRect = sharing.pressedSwitcherRect = new Rect(0, 0, 300, 80);
		sharing.playerPrefsKey = GUIManagerMainScene.SCORE_SHARING_KEY;
		sharing.defaultValue = true;
		zaltaLinSliderDiscret musicSlider = Slider(settings, ELEMENT_ID.MUSIC, -140);
		Slider(settings, ELEMENT_ID.SOUND, -20);
		Button(settings, ELEMENT_ID.PLAYER_OPTIONS_BUTTON, -150, 100);
		Button(settings, ELEMENT_ID.BACK_BUTTON, -470, 220);

		Transform player = Menu(menus, ELEMENT_ID.PLAYER_MENU);
		Element<zaltaLinInput>(player, NO_ID, -200, -260, 400, 80).text = "";
		// One icon for each ball of WarBallManager.
		for (int i = 0; i < 10; i++) Element<zaltaLinRadioButtonWide>(player, ELEMENT_ID.PLAYER_ICON, -395 + 160 * (i % 5), -120 + 120 * (i / 5), 150, 100).value = i;
		Button(player, ELEMENT_ID.BACK_BUTTON, -470, 220);

		Transform scores = Menu(menus, ELEMENT_ID.SCORES_MENU);
		for (int i = 0; i < 2; i++) Element<zaltaLinRadioButtonWide>(scores, ELEMENT_ID.SCORE_TYPE, -300 + 320 * i, -300, 280, 80).value = i;
		zaltaLinScoreList scoreList = Element<zaltaLinScoreList>(scores, ELEMENT_ID.SCORE_LIST, -400, -200, 800, 252);
		scoreList.materialID = -1;
		scoreList.otherPlayerNames = Label(scoreList.transform, 0);
		scoreList.otherPlayerScores = Label(scoreList.transform, 600);
		scoreList.myPlayerName = Label(scoreList.transform, 0);
		scoreList.myPlayerScore = Label(scoreList.transform, 600);
		Button(scores, ELEMENT_ID.BACK_BUTTON, -470, 220);

		Transform about = Menu(menus, ELEMENT_ID.ABOUT_MENU);
		Button(about, ELEMENT_ID.START_MENU_BUTTON, -470, 220);

		Transform loading = Menu(menus, ELEMENT_ID.LOADING_SCREEN);
		zaltaLinProgress progress = Element<zaltaLinProgress>(loading, ELEMENT_ID.LOADING_PROGRESS, -200, 0, 400, 40);
		progress.pictureRect = new Rect(0, 0, 40, 40);

		gamePlayOptions.menuSound = manager;
		gamePlayOptions.musicSliderComp = musicSlider;

		new GameObject("JoinTransform").AddComponent<UpdateJoinList>().list = joinList;
		GameObject serverButton = PlayerLoop.Prefab("server");
		serverButton.AddComponent<MenuItemScript>().action = "start_client";
		new GameObject("LookForServer").AddComponent<LookForServer>().connectButtonPrefab = serverButton;
	}

	static Transform Menu(Transform parent, ELEMENT_ID id)
	{
		zaltaLinElement menu = Element<zaltaLinElement>(parent, id, 0, 0, 0, 0);
		menu.materialID = -1;
		return menu.transform;
	}

	static T Element<T>(Transform parent, ELEMENT_ID id, float x, float y, float width, float height) where T : zaltaLinElement
	{
		GameObject go = new GameObject(id == NO_ID ? typeof(T).Name : id.ToString());
		go.transform.parent = parent;
		T element = go.AddComponent<T>();
		element.elementID = (int)id;
		element.materialID = 0;
		element.rect = new Rect(x, y, width, height);
		return element;
	}

	static void Button(Transform parent, ELEMENT_ID id, float x, float y)
	{
		zaltaLinButtonWide button = Element<zaltaLinButtonWide>(parent, id, x, y, id == ELEMENT_ID.BACK_BUTTON || id == ELEMENT_ID.START_MENU_BUTTON ? 200 : 300, 80);
		button.buttonRect = new Rect(0, 0, 64, 64);
		button.textRect = new Rect(0, 64, 256, 32);
		button.upColor = Color.white;
		button.downColor = Color.grey;
	}

	/// <summary>A button that steps through count values, in the quick game's left column.</summary>
	static void Values(Transform parent, ELEMENT_ID id, float y, int count)
	{
		zaltaLinButtonWideValue button = Element<zaltaLinButtonWideValue>(parent, id, -470, y, 440, 80);
		button.buttonRect = new Rect(0, 0, 64, 64);
		button.textRect = new Rect[count];
		for (int i = 0; i < count; i++) button.textRect[i] = new Rect(0, 64 + 32 * i, 256, 32);
		button.upColor = Color.white;
		button.downColor = Color.grey;
	}

	static zaltaLinList List(Transform parent, ELEMENT_ID id, float x, string[] captions, int[] frames)
	{
		zaltaLinList list = Element<zaltaLinList>(parent, id, x, -180, 460, 280);
		list.backRect = new Rect(0, 0, 64, 64);
		list.frameRect = new Rect(64, 0, 300, 512);
		list.frameCount = levels.Length;
		list.elementFrame = frames;
		list.captions = captions;
		list.content = new string[captions.Length];
		for (int i = 0; i < captions.Length; i++) list.content[i] = "";
		return list;
	}

	static zaltaLinSliderDiscret Slider(Transform parent, ELEMENT_ID id, float y)
	{
		zaltaLinSliderDiscret slider = Element<zaltaLinSliderDiscret>(parent, id, -300, y, 600, 80);
		slider.arrowRect = new Rect(0, 0, 60, 80);
		slider.elementRect = new Rect(60, 0, 24, 80);
		slider.elementCount = 10;
		return slider;
	}

	static zaltaLinLabel Label(Transform parent, float x)
	{
		zaltaLinLabel label = Element<zaltaLinLabel>(parent, NO_ID, x, 0, 0, 0);
		label.text = "";
		return label;
	}
}
