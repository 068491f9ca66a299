// The level scenes: each arena of Scenes.levels in its plainest form, holding what the level's
// scripts look up (see the names, tags and fields below). Every arena is the same small square:
// a floor, four walls, a 5x5 grid of round points for the bots' A* with its distance matrix
// (levels/*.xml, made by the project's own SaveDistances), spawn points and patrol waypoints.
//
// The HUD (GUIManagerGame, screen 480x320): the move pad around (60, 60), the aim pad around
// (W - 60, 60) (a tap fires); the pause button at (240, 16); in the pause menu, RESUME at
// (240, 160) and LEAVE at (240, 110); on the end screen, NEXT or RESTART (campaign) at (240, 160)
// and LEAVE at (240, 110); in the campaign's hints, NEXT at (340, 70), PREV at (140, 70) and
// RESUME at (240, 110). The label texts read with `get HintCaption zaltaLinLabel._text`, and
// likewise HintContent, DeathNames, DeathFrags, RedNames, BlueNames, RedPoints, BluePoints.
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	static readonly string levelData = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "levels");
	const float arena = 12, spacing = 5;
	const int columns = 5;

	static void RegisterLevels()
	{
		LayerMask.names[8] = "BallLayer";
		LayerMask.names[9] = "EnemyLayer";
		LayerMask.names[10] = "DieLayer";
		foreach (string level in levels) { string name = level; PlayerLoop.AddScene(name, () => Level(name)); }
	}

	/// <summary>The distance matrix of the level, under the name XMLManager serves it.</summary>
	public static string MatrixName(string level) { return level == "level_01_nik" ? "level_01_nik_low_end" : level; }

	static void Level(string level)
	{
		new GameObject("GamePlayOptions").AddComponent<GamePlayOptions>();
		Matrices();
		MainCamera(null);
		Arena(level);
		new GameObject("AStar").AddComponent<BaseAStarAlgorythm>();

		GameObject[] bullets = Bullets();
		GameObject ball = Ball("WarBall", "Player", "PlayerWeapon", false, bullets);
		ball.layer = LayerMask.NameToLayer("BallLayer");
		ball.transform.Find("Body").name = "BodyTemp";
		ball.GetComponent<BallHealthSystem>().healthControls = new GameObject("HealthControls").AddComponent<HealthControls>();
		JoystickMove move;
		JoystickRotate1 rotate;
		GameObject joysticks = Joysticks(out move, out rotate);
		rotate.playerWeapon = ball.transform.Find("Weapon").GetComponent<WeaponScript>();
		rotate.warBall = ball.transform;
		GameObject player = new GameObject("Player");
		PlayerRelativeControl control = player.AddComponent<PlayerRelativeControl>();
		control.warBall = ball.transform;
		control.moveJoystick = move;
		control.rotateJoystick1 = rotate;
		WarBallManager balls = player.AddComponent<WarBallManager>();
		balls.bodyPrefabs = new GameObject[10];
		for (int i = 0; i < balls.bodyPrefabs.Length; i++) balls.bodyPrefabs[i] = Body(null, true);
		balls.bloodPrefabs = new[] { Blank("blood"), Blank("blood"), Blank("blood"), Blank("blood") };
		balls.defaultBonusPrafab = Bonuses();
		if (level.EndsWith("m")) Hazards(bullets[4]);

		AIManager ai = new GameObject("AIManager").AddComponent<AIManager>();
		ai.enemyPrefabs = new[] { Ball("Bot", "Enemy", "EnemyWeapon", true, bullets) };
		ai.seeTargetPFInPatrol = ai.seeTargetPFInAttackPlayer = ai.seeTargetPFInSearchPlayer = 1;
		ai.DominationObject = Domination();
		new GameObject("RespawnScript").AddComponent<RespawnScript>();
		Managers(joysticks);
		Hud();
	}

	/// <summary>The camera that looks down on the arena, under a parent that moves it or none.</summary>
	static void MainCamera(GameObject parent)
	{
		GameObject camera = parent != null ? Child(parent, "Main Camera", false) : new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.localPosition = new Vector3(0, 40, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
	}

	/// <summary>The move and aim pads. Their insets are given for the large screen; the joysticks scale them down by iPhoneMul.</summary>
	static GameObject Joysticks(out JoystickMove move, out JoystickRotate1 rotate)
	{
		GameObject joysticks = new GameObject("DualJoysticks");
		move = Pad(joysticks, "JoystickMove", new Rect(60, 60, 120, 120)).AddComponent<JoystickMove>();
		rotate = Pad(joysticks, "JoystickRotate1", new Rect(2 * Screen.width - 180, 60, 120, 120)).AddComponent<JoystickRotate1>();
		return joysticks;
	}

	/// <summary>The level's managers that GameSingleton gathers, then GameSingleton and the GameManager.</summary>
	static void Managers(GameObject joysticks)
	{
		new GameObject("PauseManagerScript").AddComponent<PauseManagerScript>().DualJoysticks = joysticks;
		new GameObject("WeaponsGUI").AddComponent<WeaponsGUI>();
		Sounds();
		new GameObject("FadeManager").AddComponent<FadeManager>().fadeEffect = Blank("fade");
		new GameObject("FragsSystemScript").AddComponent<FragsSystemScript>();
		new GameObject("GameSingleton").AddComponent<GameSingleton>();
		AddGameManager();
	}

	/// <summary>Floor, walls, round points with their matrix, spawn points and waypoints.</summary>
	static void Arena(string level)
	{
		Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(4 * arena, 1, 4 * arena), "Untagged");
		for (int side = 0; side < 4; side++)
		{
			Vector3 normal = Quaternion.Euler(0, 90 * side, 0) * Vector3.forward;
			Vector3 size = side % 2 == 0 ? new Vector3(4 * arena, 4, 2) : new Vector3(2, 4, 4 * arena);
			Box("Wall", normal * (1.75f * arena), size, "CollidingWall");
		}
		GameObject points = new GameObject("RoundPointsManager");
		RoundPointsManager manager = points.AddComponent<RoundPointsManager>();
		manager.levelName = MatrixName(level);
		PointScript[] grid = new PointScript[columns * columns];
		for (int i = 0; i < grid.Length; i++)
		{
			GameObject point = Child(points, "RoundPoint", false);
			point.tag = "RoundPoint";
			point.transform.position = new Vector3((i % columns - columns / 2) * spacing, 0.5f, (i / columns - columns / 2) * spacing);
			grid[i] = point.AddComponent<PointScript>();
			grid[i].ID = i;
		}
		for (int i = 0; i < grid.Length; i++)
		{
			System.Collections.Generic.List<PointScript> links = new System.Collections.Generic.List<PointScript>();
			if (i % columns > 0) links.Add(grid[i - 1]);
			if (i % columns < columns - 1) links.Add(grid[i + 1]);
			if (i >= columns) links.Add(grid[i - columns]);
			if (i < grid.Length - columns) links.Add(grid[i + columns]);
			grid[i].connectedPoints = links.ToArray();
		}
		for (int i = 0; i < 8; i++)
		{
			GameObject spawn = new GameObject("RespawnPoint") { tag = "BallRespawnPoint" };
			spawn.transform.position = Quaternion.Euler(0, 45 * i, 0) * new Vector3(0, 0.5f, 1.25f * arena);
			spawn.AddComponent<RespawnPoint>();
		}
		new GameObject("WayPointManager").AddComponent<WayPointManager>();
		for (int i = 0; i < 4; i++)
		{
			GameObject way = new GameObject("WayPoint");
			way.transform.position = Quaternion.Euler(0, 90 * i + 45, 0) * new Vector3(0, 0.5f, arena);
			way.AddComponent<AutoWayPoint>();
		}
	}

	/// <summary>The pickups, each with the respawn object named for its type, as one prefab that WarBallManager places.</summary>
	static GameObject Bonuses()
	{
		// type, weapon number, tag of its spawn points, name of its respawn object, grid cell
		string[,] kinds = {
			{ "health", "0", "HealthRespawnPoint", "HealthRespawnScript", "6" }, { "armor", "0", "ArmorRespawnPoint", "ArmorRespawnScript", "8" },
			{ "TommyGun", "2", "TommyGunRespawnPoint", "TommyGunRespawnScript", "16" }, { "TommyGunAmmo", "2", "TommyGunAmmoRespawnPoint", "TommyGunAmmoRespawnScript", "18" },
			{ "Shortgun", "3", "ShortgunRespawnPoint", "ShotgunRespawnScript", "1" }, { "rocket", "5", "RocketRespawnPoint", "RocketRespawnScript", "3" },
			{ "acid", "6", "AcidRespawnPoint", "AcidRespawnScript", "21" }, { "gravi", "7", "GraviRespawnPoint", "GraviRespawnScript", "23" },
			{ "plasma", "8", "PlasmaRespawnPoint", "PlasmaRespawnScript", "5" }, { "quad", "0", "QuadRespawnPoint", "QuadRespawnScript", "9" },
			{ "taran", "0", "TaranRespawnPoint", "TaranRespawnScript", "15" }, { "invul", "0", "InvulRespawnPoint", "InvulRespawnScript", "19" } };
		GameObject bonuses = PlayerLoop.Prefab("Bonuses");
		for (int i = 0; i < kinds.GetLength(0); i++)
		{
			int cell = int.Parse(kinds[i, 4]);
			Vector3 position = new Vector3((cell % columns - columns / 2) * spacing, 0.5f, (cell / columns - columns / 2) * spacing);
			Pickup(bonuses, kinds[i, 0], int.Parse(kinds[i, 1]), kinds[i, 2]).transform.position = position;
			BonusRespawnScript respawn = Child(bonuses, kinds[i, 3], true).AddComponent<BonusRespawnScript>();
			respawn.typeOfBonus = kinds[i, 0];
			respawn.bonusPrefab = Pickup(null, kinds[i, 0], int.Parse(kinds[i, 1]), kinds[i, 2]);
		}
		return bonuses;
	}

	static GameObject Pickup(GameObject parent, string type, int weapon, string tag)
	{
		GameObject pickup = parent != null ? Child(parent, type, true) : PlayerLoop.Prefab(type);
		pickup.tag = tag;
		// Layer 11, which the bots' lines to the waypoints pass through (AutoWayPoint.FindClosest).
		pickup.layer = 11;
		SphereCollider collider = pickup.AddComponent<SphereCollider>();
		collider.isTrigger = true;
		collider.radius = 1;
		Animation animation = pickup.AddComponent<Animation>();
		animation.AddClip(animation.clip = new AnimationClip { name = "pingPong" }, "pingPong");
		BonusLogic logic = pickup.AddComponent<BonusLogic>();
		logic.typeOfBonuses = type;
		logic.weaponType = weapon;
		return pickup;
	}

	/// <summary>The medium arenas' hazards: a big acid pool, a death cube, a tower and a pair of teleports.
	/// The tower fires the rocket, whose burst honours the dontDamage that TowerScript sets.</summary>
	static void Hazards(GameObject bullet)
	{
		AcidBigScript acid = new GameObject("AcidBig").AddComponent<AcidBigScript>();
		Transform centre = Child(acid.gameObject, "Centre", false).transform;
		centre.position = new Vector3(-2 * spacing, 0, 2 * spacing + 3);
		acid.sphereCenters = new[] { centre };
		acid.sphereRadiuses = new[] { 2f };
		GameObject cube = new GameObject("DeathCube");
		cube.transform.position = new Vector3(2 * spacing, 0.5f, 2 * spacing + 3);
		cube.AddComponent<BoxCollider>().isTrigger = true;
		cube.AddComponent<DeathCubeScript>();
		TowerScript tower = new GameObject("Tower").AddComponent<TowerScript>();
		tower.transform.position = new Vector3(0, 0.5f, -2 * spacing - 3);
		tower.bulletPrefab = bullet;
		tower.shotExplosion = Blank("shotExplosion");
		tower.shotExplosion.AddComponent<Rigidbody>().useGravity = false;
		PointScript[] points = GameObject.Find("RoundPointsManager").GetComponentsInChildren<PointScript>();
		TeleportScript first = Teleport(points[0], points[columns - 1]), second = Teleport(points[columns - 1], points[0]);
	}

	static TeleportScript Teleport(PointScript at, PointScript to)
	{
		GameObject teleport = new GameObject("Teleport") { tag = "Teleport" };
		teleport.transform.position = at.transform.position + new Vector3(0, 0, -2);
		teleport.AddComponent<SphereCollider>().isTrigger = true;
		TeleportScript script = teleport.AddComponent<TeleportScript>();
		script.timeOfTransfer = 1;
		script.associatedRoundPoint = at;
		script.connectedPoint = to;
		return script;
	}

	/// <summary>DominationManager with three points, each with its control zone; AIManager turns it on in a domination game.</summary>
	static GameObject Domination()
	{
		GameObject domination = new GameObject("Domination");
		domination.AddComponent<DominationManager>();
		Material material = new Material { mainTexture = new Texture2D(64, 64) };
		for (int i = 0; i < 3; i++)
		{
			GameObject point = Child(domination, "DominationPoint", false);
			point.transform.position = new Vector3((i - 1) * 2 * spacing, 0.5f, i == 1 ? -2 * spacing : 0);
			point.AddComponent<MeshRenderer>().materials = new[] { material, material };
			DominationPoint dominationPoint = point.AddComponent<DominationPoint>();
			dominationPoint.pointMaterial = material;
			GameObject zone = Child(point, "ControlZone", false);
			zone.AddComponent<SphereCollider>().isTrigger = true;
			zone.GetComponent<SphereCollider>().radius = 2;
			zone.AddComponent<DominationControlZone>().dominationPoint = dominationPoint;
		}
		domination.SetActiveRecursively(false);
		return domination;
	}

	static void Box(string name, Vector3 position, Vector3 size, string tag)
	{
		GameObject box = new GameObject(name) { tag = tag };
		box.transform.position = position;
		box.AddComponent<BoxCollider>().size = size;
	}

	/// <summary>A ball: the player's in the scene, or the bot prefab that AIManager instantiates.</summary>
	static GameObject Ball(string name, string tag, string weaponTag, bool bot, GameObject[] bullets)
	{
		GameObject ball = bot ? PlayerLoop.Prefab(name) : new GameObject(name);
		WeaponScript weapon = Equip(ball, tag, weaponTag, bot, bullets);
		if (bot)
		{
			ball.layer = LayerMask.NameToLayer("EnemyLayer");
			Brain(ball.AddComponent<AI>(), weapon);
		}
		ball.AddComponent<InfoForDomination>();
		return ball;
	}

	/// <summary>What every ball has: its controller, its health with its effects, the body and the weapon with the bullets.</summary>
	static WeaponScript Equip(GameObject ball, string tag, string weaponTag, bool prefab, GameObject[] bullets)
	{
		ball.tag = tag;
		CharacterController character = ball.AddComponent<CharacterController>();
		character.radius = 0.5f;
		character.height = 1;
		BallHealthSystem health = ball.AddComponent<BallHealthSystem>();
		health.explosionAnim = Blank("explosion");
		health.bloodAnim = Blank("blood");
		health.taranEffectAnimation = Blank("taran");
		Body(ball.transform, prefab);
		GameObject weaponObject = Child(ball, "Weapon", prefab);
		weaponObject.tag = weaponTag;
		WeaponScript weapon = weaponObject.AddComponent<WeaponScript>();
		weapon.Bullets = System.Array.ConvertAll(bullets, b => b.GetComponent<Rigidbody>());
		weapon.grenadeExplosion = Blank("grenadeExplosion");
		weapon.grenadeExplosion.AddComponent<Rigidbody>().useGravity = false;
		weapon.acidExplosion = Blank("acidExplosion");
		weapon.acidExplosion.AddComponent<Rigidbody>().useGravity = false;
		return weapon;
	}

	/// <summary>A bot's mind: its weapon, and the point near the floor from which it looks.</summary>
	static void Brain(BaseAI ai, WeaponScript weapon)
	{
		ai.playerWeapon = weapon;
		ai.pointOfBottomSee = Child(ai.gameObject, "BottomSee", true).transform;
		ai.pointOfBottomSee.localPosition = new Vector3(0, -0.4f, 0);
		weapon.AIObject = ai;
	}

	/// <summary>The distance matrices of all the levels, as XMLManager serves them.</summary>
	static void Matrices()
	{
		XMLManager xml = new GameObject("XMLManager").AddComponent<XMLManager>();
		xml.xmlPrefabs = new XMLPrefab[levels.Length];
		for (int i = 0; i < levels.Length; i++)
		{
			string file = Path.Combine(levelData, MatrixName(levels[i]) + ".xml");
			xml.xmlPrefabs[i] = PlayerLoop.Prefab(levels[i]).AddComponent<XMLPrefab>();
			xml.xmlPrefabs[i].file = new TextAsset { text = File.Exists(file) ? File.ReadAllText(file) : "" };
		}
	}

	/// <summary>The SoundManager with a blank sound for each of its effects.</summary>
	static void Sounds()
	{
		SoundManager sounds = new GameObject("SoundManager").AddComponent<SoundManager>();
		foreach (System.Reflection.FieldInfo f in typeof(SoundManager).GetFields())
			if (f.FieldType == typeof(GameObject)) f.SetValue(sounds, Blank(f.Name));
		sounds.shotsSounds = new GameObject[8];
		for (int i = 0; i < 8; i++) sounds.shotsSounds[i] = Blank("shot");
	}

	/// <summary>The ball's body with its halos and power-up effects.</summary>
	static GameObject Body(Transform ball, bool prefab)
	{
		GameObject body = prefab || ball == null ? PlayerLoop.Prefab("Body") : new GameObject("Body");
		if (ball != null) body.transform.parent = ball;
		foreach (string part in new[] { "halo", "halo_red", "halo_blue", "fx_shuriken", "fx_devil", "fx_god" })
			Child(body, part, prefab || ball == null);
		return body;
	}

	/// <summary>The eight bullets, one for each weapon, in WeaponScript's order.</summary>
	static GameObject[] Bullets()
	{
		float[] velocities = { 100, 150, 100, 50, 40, 20, 60, 10 };
		GameObject[] bullets = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			GameObject bullet = PlayerLoop.Prefab("Bullet" + (i + 1));
			bullet.tag = "BulletTag";
			bullet.AddComponent<Rigidbody>().useGravity = i == 3 || i == 5;
			SphereCollider collider = bullet.AddComponent<SphereCollider>();
			collider.isTrigger = true;
			collider.radius = 0.2f;
			CleanUp clean = bullet.AddComponent<CleanUp>();
			clean.weaponType = i;
			clean.bulletVelocity = velocities[i];
			clean.explosionPrefab = Blank("explosion");
			clean.acidExplosionPrefab = Blank("acidExplosion");
			clean.acidPoolPrefab = PlayerLoop.Prefab("AcidPool");
			clean.acidPoolPrefab.AddComponent<SphereCollider>().isTrigger = true;
			clean.acidPoolPrefab.AddComponent<AcidScript>();
			bullets[i] = bullet;
		}
		return bullets;
	}

	/// <summary>A blank effect or sound: it plays nothing and goes away after its short clip.</summary>
	static GameObject Blank(string name)
	{
		GameObject blank = PlayerLoop.Prefab(name);
		blank.AddComponent<AudioSource>().clip = new AudioClip { name = name, length = 0.1f };
		blank.AddComponent<DestroySoundObject>();
		return blank;
	}

	/// <summary>A touch pad: a GUITexture of its pixel inset alone (scale 0, as Unity's pixel-sized GUI textures are).</summary>
	static GameObject Pad(GameObject parent, string name, Rect inset)
	{
		GameObject pad = Child(parent, name, false);
		pad.transform.localScale = new Vector3(0, 0, 1);
		pad.AddComponent<GUITexture>().pixelInset = inset;
		return pad;
	}

	static GameObject Child(GameObject parent, string name, bool prefab)
	{
		GameObject child = prefab ? PlayerLoop.Prefab(name) : new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>GUIManagerGame and the elements it, GameElements, CountDown and KillInfo use.</summary>
	static void Hud()
	{
		GameObject root = new GameObject("GUIManagerGame");
		GUIManagerGame manager = root.AddComponent<GUIManagerGame>();
		manager.materialList = new[] { new Material { mainTexture = new Texture2D(1024, 1024) } };
		manager.click = Blank("click");

		GameObject game = Container(root, "GameMenu", 0, new Rect(0, 0, 0, 0));
		Element<GameElements>(game, "GameElements", 7, new Rect(-240, 0, 480, 64)).gameObject.AddComponent<AudioSource>();
		Element<zaltaLinButton>(game, "PauseButton", 10, new Rect(-32, 0, 64, 64));
		Element<zaltaLinButton>(game, "ChangeTeam", 11, new Rect(-200, 0, 128, 64));
		Element<zaltaLinButton>(game, "StartGame", 12, new Rect(72, 0, 128, 64));
		Element<zaltaLinPictire>(game, "WarmUp", 13, new Rect(-128, -32, 256, 64));
		Element<zaltaLinPictire>(game, "Start", 14, new Rect(-128, -32, 256, 64));

		GameObject team = Container(root, "TeamMenu", 1, new Rect(0, 0, 0, 0));
		foreach (int id in new[] { 30, 31, 34, 36 }) EndPanel(team, id);
		for (int side = 0; side < 2; side++)
		{
			GameObject column = Container(team, "Column", -1, new Rect(0, 0, 0, 0));
			GameObject panel = Container(column, "Panel", -1, new Rect(-220 + 220 * side, -200, 200, 300));
			Element<zaltaLinLabel>(panel, side == 0 ? "RedNames" : "BlueNames", 50 + side, new Rect(0, 40, 160, 200));
			Element<zaltaLinLabel>(panel, side == 0 ? "RedPoints" : "BluePoints", 54 + side, new Rect(0, 0, 160, 40));
		}
		Element<zaltaLinPictire>(team, "TeamCaption", 57, new Rect(-256, -300, 512, 96));

		GameObject death = Container(root, "DeathMenu", 2, new Rect(0, 0, 0, 0));
		foreach (int id in new[] { 32, 33, 35, 37 }) EndPanel(death, id);
		Element<zaltaLinLabel>(death, "DeathNames", 52, new Rect(-300, -200, 300, 200));
		Element<zaltaLinLabel>(death, "DeathFrags", 53, new Rect(100, -200, 100, 200));
		Element<zaltaLinPictire>(death, "DeathCaption", 56, new Rect(-256, -300, 512, 96));

		GameObject hint = Container(root, "HintMenu", 3, new Rect(0, 0, 0, 0));
		Element<zaltaLinLabel>(hint, "HintCaption", 60, new Rect(-200, -250, 400, 40));
		Element<zaltaLinHintIcon>(hint, "HintIcon", 61, new Rect(-300, -250, 96, 96)).pictureRect = new Rect(0, 0, 96, 96);
		Element<zaltaLinButtonColor>(hint, "NextHint", 62, new Rect(150, 150, 100, 60));
		Element<zaltaLinButtonColor>(hint, "PrevHint", 63, new Rect(-250, 150, 100, 60));
		Element<zaltaLinLabel>(hint, "HintContent", 64, new Rect(-200, -200, 400, 300));
		Element<zaltaLinPictire>(hint, "HintHeader", 666, new Rect(-133, -300, 266, 44));
		Element<zaltaLinButton>(hint, "HintResume", 20, new Rect(-100, 60, 200, 80));

		GameObject complete = Container(root, "CompleteMenu", 4, new Rect(0, 0, 0, 0));
		Element<zaltaLinButton>(complete, "Leave", 21, new Rect(-100, 60, 200, 80));

		GameObject countDown = Container(root, "CountDownMenu", 5, new Rect(0, 0, 0, 0));
		Element<zaltaLinPictire>(countDown, "CountDown", -1, new Rect(-64, -64, 128, 128)).gameObject.AddComponent<CountDown>();

		Element<zaltaLinPictire>(root, "Loading", 28, new Rect(-128, -32, 256, 64));

		zaltaLinLabel kill = Element<zaltaLinLabel>(root, "KillInfo", -1, new Rect(-200, 0, 300, 40));
		kill.gameObject.AddComponent<KillInfo>();
		Element<zaltaLinPictire>(kill.gameObject, "Icon", -1, new Rect(0, 0, 40, 40));
	}

	/// <summary>An end or pause panel: RESUME in the pause panels, NEXT or RESTART in the campaign's, LEAVE in all.</summary>
	static void EndPanel(GameObject menu, int id)
	{
		GameObject panel = Container(menu, "Panel" + id, id, new Rect(0, 0, 0, 0));
		int action = id == 31 || id == 33 ? 20 : id == 34 || id == 35 ? 23 : id == 36 || id == 37 ? 22 : 0;
		if (action != 0) Element<zaltaLinButton>(panel, "Button" + action, action, new Rect(-100, -40, 200, 80));
		Element<zaltaLinButton>(panel, "Button21", 21, new Rect(-100, 60, 200, 80));
	}

	static T Element<T>(GameObject parent, string name, int id, Rect rect, int material = 0) where T : zaltaLinElement
	{
		T element = Child(parent, name, false).AddComponent<T>();
		element.elementID = id;
		element.rect = rect;
		element.materialID = material;
		if (element is zaltaLinLabel) (element as zaltaLinLabel).text = "";
		return element;
	}

	/// <summary>A menu or panel: an element with no mesh that holds others.</summary>
	static GameObject Container(GameObject parent, string name, int id, Rect rect)
	{
		return Element<zaltaLinElement>(parent, name, id, rect, -1).gameObject;
	}
}
