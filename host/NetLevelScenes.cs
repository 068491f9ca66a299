// The "NET" twins of the level scenes (Scenes.levels + "NET"), which the host list (MenuItemScript's
// "start_server" actions) and the join list ("start_client") load: the arena, bullets, pickups,
// sounds and HUD of LevelScenes.cs, with the network scripts in place of the offline player and
// bots. NetworkLevelLoad's object carries UDPConnectionGUI, which starts the server (announcing it
// to Scenes.broadcastAddress, the host's `--broadcast`) or connects to the chosen one. The balls
// are prefabs that Network.Instantiate copies: one for each player icon, and NetAIManager's bot.
//
// The warm-up lobby (screen 480x320): START GAME at (292, 264), on the server only; CHANGE TEAM at
// (188, 264), in team games only. The pads, the pause button and its menu are where
// LevelScenes.cs says; LEAVE disconnects and goes back to the menu.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterNetLevels()
	{
		foreach (string level in levels) { string name = level; PlayerLoop.AddScene(name + "NET", () => NetLevel(name)); }
	}

	static void NetLevel(string level)
	{
		new GameObject("GamePlayOptions").AddComponent<GamePlayOptions>();
		Matrices();
		// The camera looks down on the player's ball, which NetWarBallManager gives to FollowTransform.
		GameObject follow = new GameObject("CameraTarget");
		follow.AddComponent<FollowTransform>();
		MainCamera(follow);
		Arena(level);
		new GameObject("AStar").AddComponent<BaseAStarAlgorythm>();

		// A shot of another peer flies with NetCleanUp, which RigidAssign turns on in place of CleanUp.
		GameObject[] bullets = Bullets();
		foreach (GameObject bullet in bullets)
		{
			CleanUp clean = bullet.GetComponent<CleanUp>();
			NetCleanUp net = bullet.AddComponent<NetCleanUp>();
			net.enabled = false;
			net.weaponType = clean.weaponType;
			net.explosionPrefab = clean.explosionPrefab;
			net.acidExplosionPrefab = clean.acidExplosionPrefab;
			net.acidPoolPrefab = clean.acidPoolPrefab;
		}
		// NetCleanUp turns it on where another peer's plasma shot hits.
		bullets[7].AddComponent<plasmaAnimation>().enabled = false;

		GameObject network = new GameObject("NetworkManager");
		network.AddComponent<NetworkView>();
		NetworkManager manager = network.AddComponent<NetworkManager>();
		// What the server spawns for everyone: the frag table and the score exchange.
		manager.NetworkCommonPrefab = PlayerLoop.Prefab("NetworkCommon");
		manager.NetworkCommonPrefab.AddComponent<NetworkView>();
		manager.NetworkCommonPrefab.AddComponent<NetCommonDatas>();
		manager.NetworkCommonPrefab.AddComponent<NetworkDatasExchange>();

		JoystickMove move;
		JoystickRotate1 rotate;
		GameObject joysticks = Joysticks(out move, out rotate);
		GameObject player = new GameObject("Player");
		NetPlayerRelativeControl control = player.AddComponent<NetPlayerRelativeControl>();
		control.moveJoystick = move;
		control.rotateJoystick = rotate;
		player.AddComponent<HealthControls>();
		NetWarBallManager balls = player.AddComponent<NetWarBallManager>();
		balls.warBallPrefabs = new GameObject[10];
		for (int i = 0; i < balls.warBallPrefabs.Length; i++) balls.warBallPrefabs[i] = NetBall("WarBall", "Player", "PlayerWeapon", false, bullets);
		balls.bonusesPrefab = Bonuses();
		balls.DominationObject = Domination();
		balls.DominationObject.AddComponent<NetworkView>();
		if (level.EndsWith("m")) Hazards(bullets[4]);

		NetAIManager ai = new GameObject("NetAIManager").AddComponent<NetAIManager>();
		ai.enemyPrefabs = new[] { NetBall("Bot", "Enemy", "EnemyWeapon", true, bullets) };
		ai.seeTargetPFInPatrol = ai.seeTargetPFInAttackPlayer = ai.seeTargetPFInSearchPlayer = 1;
		GameObject respawn = new GameObject("RespawnScript");
		respawn.AddComponent<NetworkView>();
		respawn.AddComponent<RespawnScript>();
		Managers(joysticks);
		// Last but the HUD: UDPConnectionGUI's Awake starts the server, whose OnServerInitialized
		// reaches the scripts awake by then, and GUIManagerGame's Awake asks whether this is the server.
		GameObject load = new GameObject("NetworkLevelLoad");
		load.AddComponent<NetworkView>();
		NetworkLevelLoad levelLoad = load.AddComponent<NetworkLevelLoad>();
		levelLoad.ServerUDPM = PlayerLoop.Prefab("ServerUDPManager");
		levelLoad.ServerUDPM.AddComponent<ServerUDPManager>();
		levelLoad.ClientUDPM = PlayerLoop.Prefab("ClientUDPManager");
		levelLoad.ClientUDPM.AddComponent<ClientUDPManager>();
		load.AddComponent<UDPConnectionGUI>().ip_broadcast = broadcastAddress;
		Hud();
	}

	/// <summary>A ball for Network.Instantiate: RigidAssign sends its moves and shots, NetworkRigidbody plays another peer's.</summary>
	static GameObject NetBall(string name, string tag, string weaponTag, bool bot, GameObject[] bullets)
	{
		GameObject ball = PlayerLoop.Prefab(name);
		ball.layer = LayerMask.NameToLayer(bot ? "EnemyLayer" : "BallLayer");
		WeaponScript weapon = Equip(ball, tag, weaponTag, true, bullets);
		// NetWarBallManager hands the weapon to the aim pad before the ball's Start finds it.
		ball.GetComponent<BallHealthSystem>().playerWeapon = weapon;
		// Another peer's bot keeps its BallHealthSystem off, so the body that the aim looks at is set here, not by its Start.
		ball.GetComponent<BallHealthSystem>().bodyObject = ball.transform.Find("Body").gameObject;
		ball.AddComponent<NetworkView>();
		ball.AddComponent<NetworkRigidbody>();
		ball.AddComponent<RigidAssign>().weaponScript = weapon;
		if (bot) Brain(ball.AddComponent<NetAI>(), weapon);
		ball.AddComponent<NetInfoForDomination>();
		return ball;
	}
}
