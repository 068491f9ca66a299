using UnityEngine;
using Xunit;

/// <summary>
/// The scripts that a scene attaches and no other code calls, attached to the scenes' objects through the
/// host's add and set, then driven by the input or the time that they are written for.
/// </summary>
public class AttachedScriptsTests
{
	static void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Execute(line);
	}

	static T Of<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>A fresh menu with the new menus switched off, so that the taps reach only what a test attaches.</summary>
	static void OldMenu()
	{
		Leave();
		Run("set GUIManagerMainScene GUIManagerMainScene.enabled false");
	}

	/// <summary>Two views of CameraActions, GameManager's and, to its right, LookForServer's at (10, 0, 0).</summary>
	static CameraActions TwoViews()
	{
		OldMenu();
		Run("add JoinTransform Camera", "add JoinTransform CameraActions",
			"add GameManager MenuViewScript", "set GameManager MenuViewScript.noPlayerNumbers true", "set GameManager MenuViewScript.cameraPoint GameManager",
			"add LookForServer MenuViewScript", "set LookForServer MenuViewScript.noPlayerNumbers true", "set LookForServer MenuViewScript.cameraPoint LookForServer",
			"set LookForServer Transform.position 10,0,0",
			"set GameManager MenuViewScript.connectedViews LookForServer,,,", "set LookForServer MenuViewScript.connectedViews ,,GameManager,",
			"set JoinTransform CameraActions.currentView GameManager", "wait 0.1");
		return Of<CameraActions>("JoinTransform");
	}

	/// <summary>MainMenuCamera on GameManager over a page grid of two pages in the first row and one in the second.</summary>
	static Camera PageGrid(float size)
	{
		OldMenu();
		Run("add GameManager Camera", "set GameManager Camera.orthographic true", "set GameManager Camera.orthographicSize " + size,
			"add LookForServer MenuContainer", "set LookForServer MenuContainer.rows \"LookForServer,JoinTransform;GameManager\"",
			"add GameManager MainMenuCamera", "set GameManager MainMenuCamera.container LookForServer", "wait 0.1");
		return Of<Camera>("GameManager");
	}

	static Touch Finger(int id, TouchPhase phase, float x, float y) { return new Touch { fingerId = id, phase = phase, position = new Vector2(x, y) }; }

	/// <summary>One frame with these fingers down (none lifts every finger).</summary>
	static void Fingers(params Touch[] touches)
	{
		Input.SetTouches(touches);
		Program.Frame();
	}

	/// <summary>One finger down at the first point, moved a frame to each next point, and lifted.</summary>
	static void Path(params float[] xy)
	{
		for (int i = 0; i < xy.Length; i += 2) Fingers(Finger(0, i == 0 ? TouchPhase.Began : TouchPhase.Moved, xy[i], xy[i + 1]));
		Fingers();
	}

	/// <summary>Back to a fresh menu, without what a test attached, after its first frame.</summary>
	static void Leave()
	{
		Game.ToStartMenu();
		Application.LoadLevel("MainMenu");
		Program.Wait(0.04f);
	}

	[Fact]
	public void OldMenusSwipeBetweenViewsPageByTheArrowsAndZoomIntoATappedPage()
	{
		CameraActions actions = TwoViews();
		Run("drag 20 160 150 160", "wait 2");
		Assert.Equal("LookForServer", actions.currentView.name);
		Assert.Equal(new Vector3(10, 0, 0), actions.transform.position);

		// An arrow item in front of the camera, whose parent view pages among its pages.
		Run("drag 460 160 330 160", "wait 2",
			"set GameManager MenuViewScript.PagesForArrows \"loadTeamLevel level_03s,loadTeamLevel level_04s\"",
			"set \"loadTeamLevel level_02s\" MenuItemScript.action rightArrow",
			"add \"loadTeamLevel level_02s\" BoxCollider", "set \"loadTeamLevel level_02s\" Transform.position 0,0,5");
		GameObject first = GameObject.Find("loadTeamLevel level_03s");
		Run("tap 240 160");
		Assert.False(first.active);
		Assert.True(GameObject.Find("loadTeamLevel level_04s").active);

		// From the overview a tap zooms into the page under it (the second row's), and Back follows the camera.
		Camera camera = PageGrid(8);
		Run("add \"loadTeamLevel level_05m\" Back", "tap 60 150", "wait 1");
		Assert.Equal(MainMenuCamera.MIN_CAMERA_SIZE, camera.orthographicSize);
		Assert.Equal(-3.2f, camera.transform.position.y, 3);
		Assert.Equal(new Vector3(1.2f, 0, 0), GameObject.Find("loadTeamLevel level_05m").transform.localPosition);
		Leave();
	}

	[Fact]
	public void ASwipePastItsThresholdChangesTheViewAndAShortOneDoesNot()
	{
		CameraActions actions = TwoViews();
		Run("drag 20 160 60 160", "wait 2");
		Assert.Equal("GameManager", actions.currentView.name);
		Run("drag 20 160 80 160", "wait 2");
		Assert.Equal("LookForServer", actions.currentView.name);

		// The page grid: a drag within MOVE_ZONE is a tap, a longer one moves a page on.
		Camera camera = PageGrid(MainMenuCamera.MIN_CAMERA_SIZE);
		Run("drag 300 160 298 160", "wait 1");
		Assert.Equal(0, camera.transform.position.x, 3);
		Run("drag 300 160 200 160", "wait 1");
		Assert.Equal(Screen.width * MainMenuCamera.PIXEL_SIZE, camera.transform.position.x, 3);
		Leave();
	}

	[Fact]
	public void TwoFingersClosingZoomOutTheOldMenusAndOpeningDoNot()
	{
		CameraActions actions = TwoViews();
		Vector3 start = actions.transform.position;
		Run("set JoinTransform CameraActions.FarPoint LookForServer");
		// Two fingers that open and lift together leave the camera where it is; two that close send it to the far point.
		Fingers(Finger(0, TouchPhase.Began, 200, 160), Finger(1, TouchPhase.Began, 280, 160));
		Fingers(Finger(0, TouchPhase.Ended, 30, 30), Finger(1, TouchPhase.Ended, 400, 200));
		Run("wait 2");
		Assert.Equal(start, actions.transform.position);
		Fingers(Finger(0, TouchPhase.Began, 100, 160), Finger(1, TouchPhase.Began, 380, 160));
		Fingers(Finger(0, TouchPhase.Ended, 200, 160), Finger(1, TouchPhase.Ended, 280, 160));
		Run("wait 2");
		Assert.Equal(new Vector3(10, 0, 0), actions.transform.position);

		// The page grid: a pinch that closes until a finger lifts zooms out to the overview.
		Camera camera = PageGrid(MainMenuCamera.MIN_CAMERA_SIZE);
		Fingers(Finger(0, TouchPhase.Began, 140, 160));
		Fingers(Finger(0, TouchPhase.Stationary, 140, 160), Finger(1, TouchPhase.Began, 340, 160));
		Fingers(Finger(0, TouchPhase.Moved, 190, 160), Finger(1, TouchPhase.Moved, 290, 160));
		Fingers(Finger(0, TouchPhase.Moved, 230, 160), Finger(1, TouchPhase.Ended, 300, 160));
		Fingers();
		Run("wait 1");
		Assert.Equal(MainMenuCamera.MAX_CAMERA_SIZE, camera.orthographicSize);
		Leave();
	}

	[Fact]
	public void TouchControlsGiveTheirOutputShootAndSwitchWeapons()
	{
		Game.StartMatch("0 1 0 EASY_BOT 3 120");
		// A move pad held off its landing point, at a third of its width to the right.
		Run("add GameSingleton GUITexture", "set GameSingleton GUITexture.pixelInset 0,0,100,100", "add GameSingleton JoystickMove2", "wait 0.1",
			"drag 100 200 130 220 hold");
		Assert.Equal(new Vector2(30, 20) / 35, Of<JoystickMove2>("GameSingleton").position);
		Run("tap 10 310");
		Assert.Equal(Vector2.zero, Of<JoystickMove2>("GameSingleton").position);

		// An aim pad fires on a quick release, and not on one after a long hold.
		Run("add FadeManager GUITexture", "set FadeManager Transform.localScale 0,0,0", "set FadeManager GUITexture.pixelInset 360,192,120,120",
			"add FadeManager JoystickRotate3", "set FadeManager JoystickRotate3.playerWeapon Weapon", "wait 0.1", "drag 400 250 460 300 hold", "wait 1", "tap 10 310");
		Assert.Null(GameObject.Find("Shot"));
		Run("drag 400 250 460 300");
		Assert.Equal("WarBall", Of<CleanUp>("Shot").Emmiter.name);

		Run("add RespawnScript GUITexture", "set RespawnScript Transform.localScale 0,0,0", "set RespawnScript GUITexture.pixelInset 200,250,40,40",
			"add RespawnScript WeaponSelectScript", "set RespawnScript WeaponSelectScript.weaponType 3", "wait 0.1", "tap 220 270");
		Assert.Equal(3, GameObject.FindWithTag("PlayerWeapon").GetComponent<WeaponScript>().weaponType);

		Run("add WeaponsGUI JoystickMoveAccel", "call Input.acceleration 0.5,0.6,-0.6", "wait 0.1");
		Run("call Input.acceleration 0,0,-1");
		Assert.Equal(new Vector2(1.2f, -1), Of<JoystickMoveAccel>("WeaponsGUI").position);
		Leave();
	}

	[Fact]
	public void ThePolarAimPadTurnsWithTheBendOfTheDrag()
	{
		Game.StartMatch("0 1 0 EASY_BOT 3 120");
		Run("add FadeManager GUITexture", "set FadeManager Transform.localScale 0,0,0", "set FadeManager GUITexture.pixelInset 360,192,120,120",
			"add FadeManager JoystickRotatePolar", "wait 0.1");
		JoystickRotatePolar pad = Of<JoystickRotatePolar>("FadeManager");
		// Up and then up-left turns the aim, straight up at first, 45 degrees to the left; up and then up-right turns it back.
		Path(400, 210, 400, 220, 390, 230);
		Assert.Equal(new Vector2(-1, 1).normalized, pad.position);
		Path(400, 210, 400, 220, 410, 230);
		Assert.Equal(new Vector2(0, 1), pad.position);
		// A straight line to the left does not turn it.
		Path(420, 220, 410, 220, 400, 220);
		Assert.Equal(new Vector2(0, 1), pad.position);
		Leave();
	}

	[Fact]
	public void EffectsStepTheirMaterialsColoursAndTransformsWithTime()
	{
		Game.StartMatch("0 1 0 EASY_BOT 3 120");
		Run("add HealthControls MeshRenderer", "add HealthControls animated_textureUV", "add Start FadeSin",
			"add XMLManager FollowTransform", "set XMLManager FollowTransform.targetTransform WarBall", "add FadeManager RotateScreen",
			"call Input.deviceOrientation LandscapeRight", "wait 0.5");
		Run("call Input.deviceOrientation LandscapeLeft");
		animated_textureUV uv = Of<animated_textureUV>("HealthControls");
		Assert.Equal(new Vector2(uv.oldIndex % 3, 2 - uv.oldIndex / 3) / 3, uv.renderer.material.mainTextureOffset);
		Assert.Equal(Mathf.Sin(0.5f * Mathf.PI * 2 / 3), Of<MeshFilter>("Start").sharedMesh.colors[0].a, 2);
		Assert.Equal(GameObject.Find("WarBall").transform.position, GameObject.Find("XMLManager").transform.position);
		Assert.Equal(iPhoneScreenOrientation.LandscapeRight, iPhoneSettings.screenOrientation);
		Run("wait 0.1");
		Assert.Equal(iPhoneScreenOrientation.LandscapeLeft, iPhoneSettings.screenOrientation);
		Leave();
	}

	[Fact]
	public void AUVAnimationWrapsAtItsLastFrameAndTheOnceOneEndsThere()
	{
		Game.StartMatch("0 1 0 EASY_BOT 3 120");
		Run("add HealthControls MeshRenderer", "add HealthControls animated_textureUV");
		animated_textureUV uv = Of<animated_textureUV>("HealthControls");
		for (int i = 0; i < 100 && uv.oldIndex != 8; i++) Program.Frame();
		Assert.Equal(new Vector2(2, 0) / 3, uv.renderer.material.mainTextureOffset);
		for (int i = 0; i < 100 && uv.oldIndex == 8; i++) Program.Frame();
		Assert.Equal(0, uv.oldIndex);
		Assert.Equal(new Vector2(0, 2) / 3, uv.renderer.material.mainTextureOffset);

		GameObject once = GameObject.Find("WayPoint");
		Run("add WayPoint MeshRenderer", "add WayPoint animated_textureUV_Once", "wait 0.85");
		Assert.Equal(new Vector2(2, 0) / 3, once.renderer.material.mainTextureOffset);
		Run("wait 0.1");
		Assert.True(once == null);
		Leave();
	}

	[Fact]
	public void ThePauseButtonHidesTheTaggedGameInterfaceAndShowsThePauseOneAndResumeSwapsThemBack()
	{
		Game.StartMatch("0 1 0 EASY_BOT 3 120");
		GameObject button = new GameObject("PauseButton2", typeof(GUITexture), typeof(PauseButtonScript)) { tag = "GamesGUI" };
		button.transform.localScale = Vector3.zero;
		button.guiTexture.pixelInset = new Rect(80, 180, 40, 40);
		GameObject resume = new GameObject("Resume", typeof(GUIText), typeof(PauseItemScript)) { tag = "PauseGUI" };
		resume.transform.position = new Vector3(0.8f, 0.6f, 0);
		resume.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		resume.GetComponent<PauseItemScript>().action = "resume";
		// The pause interface is hidden while the game runs.
		PauseButtonScript.SetActiveRecursivelyForTag("PauseGUI", false);
		Run("wait 0.1", "tap 100 200");
		Assert.False(button.active);
		Assert.True(resume.active);
		Run("tap 384 192");
		Assert.True(button.active);
		Assert.False(resume.active);
		Leave();
	}

	[Fact]
	public void InputTestScriptsLogTheKeys()
	{
		Game.StartMatch("0 1 0 EASY_BOT 3 120");
		Run("add XMLManager _test", "add XMLManager TestTouches", "add XMLManager test_keyboard", "wait 0.1", "key Return");
		Assert.Contains("Detected key code: Return KeyDown", Game.Log);
		Assert.Contains("##### code = 13", Game.Log);
		Leave();
	}

	[Fact]
	public void ZaltaLinWidgetsTakeTheTouchesAndClickTheirManager()
	{
		OldMenu();
		// The widgets go under GameManager while it is inactive, so that the manager wakes with its fields set.
		string button = "\"loadTeamLevel level_01_nik\"", slider = "\"loadTeamLevel level_02s\"", spinner = "\"loadTeamLevel level_03s\"";
		Run("set GameManager GameObject.active false",
			"add " + button + " zaltaLinButtonColorValue", "set " + button + " zaltaLinButtonColorValue.rect -100,-50,200,100",
			"set " + button + " zaltaLinButtonColorValue.materialID 0", "set " + button + " zaltaLinButtonColorValue.elementID 7", "set " + button + " zaltaLinButtonColorValue.value 3",
			"add " + slider + " zaltaLinSlider", "set " + slider + " zaltaLinSlider.rect -200,100,400,80", "set " + slider + " zaltaLinSlider.sliderRect 0,0,40,80",
			"set " + slider + " zaltaLinSlider.materialID 0", "set " + slider + " zaltaLinSlider.playerPrefsKey TRY_SLIDER",
			"add " + spinner + " zaltaLinSpinner", "set " + spinner + " zaltaLinSpinner.rect 250,-150,100,300", "set " + spinner + " zaltaLinSpinner.elementsRect 0,0,100,500",
			"set " + spinner + " zaltaLinSpinner.elementsCount 5", "set " + spinner + " zaltaLinSpinner.visibleElementsCount 3",
			"set " + spinner + " zaltaLinSpinner.materialID 0", "set " + spinner + " zaltaLinSpinner.elementID 8",
			"add GameManager zaltaLinManager", "set GameManager zaltaLinManager.materialList QUICK_GAME_BUTTON", "set GameManager GameObject.active true",
			"tap 240 160", "drag 160 90 300 90", "drag 390 200 390 120");
		Assert.Contains("Click: elementID = 7 value = 3", Game.Log);
		// The knob's centre from 20 to 380 of the 400 wide rect is 0 to 1: 300 - 240 screen pixels are 120 of the rect's.
		Assert.Equal((120 + 200 - 20) / 360f, PlayerPrefsAM.GetFloat("TRY_SLIDER"), 3);
		// A drag 80 screen pixels down is 160 of the interface's, over entries 100 high: back 1.6 entries, settling on -2, entry 3 of 5.
		Assert.Contains("Click: elementID = 8 value = 3", Game.Log);
		Leave();
	}
}
