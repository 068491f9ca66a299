using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The editor-time level tools on level_02s (a 5x5 grid of round points 5 apart, walls 20 from the centre), on an
/// editor platform whose Application.dataPath, the project's Assets folder, is a fresh folder.
/// </summary>
public class LevelAnalysisTests : IDisposable
{
	readonly string assets = Path.Combine(Path.GetTempPath(), "Assets-" + Guid.NewGuid().ToString("N"));
	readonly string dataPath;

	public LevelAnalysisTests()
	{
		if (Application.loadedLevelName == null) Game.ToStartMenu();
		dataPath = Application.dataPath;
		Directory.CreateDirectory(assets);
		Application.platform = RuntimePlatform.OSXEditor;
		Application.dataPath = assets;
	}

	public void Dispose()
	{
		Application.platform = RuntimePlatform.Android;
		Application.dataPath = dataPath;
		Directory.Delete(assets, true);
	}

	/// <summary>Host commands, each carried out without an error.</summary>
	static void Execute(params string[] commands)
	{
		foreach (string command in commands)
		{
			int length = Game.Log.Length;
			Program.Execute(command);
			Assert.DoesNotContain("error:", Game.Log.Substring(length));
		}
	}

	/// <summary>A quick deathmatch on level_02s with no time limit, started as the menu starts it.</summary>
	static void Play(int bots)
	{
		int length = Game.Log.Length;
		Execute("call GameManager.StartQuickGame 0 1 " + bots + " EASY_BOT 3 0");
		for (int i = 0; i < 100 && !Game.Log.Substring(length).Contains("Loaded level"); i++) Program.Frame();
		Assert.Equal("level_02s", Application.loadedLevelName);
	}

	/// <summary>
	/// A RoundPointsManager run, as in the editor: added to an inactive object, its fields set in the inspector, and
	/// woken (its Awake does the work) when the object is activated with the project's Active.Set.
	/// </summary>
	static void Manage(string holder, params string[] fields)
	{
		Execute("call Active.Set " + holder + " false", "add " + holder + " RoundPointsManager",
			"set " + holder + " RoundPointsManager.levelName level_02s", "set " + holder + " RoundPointsManager.loadMatrixFlag false");
		foreach (string field in fields) Execute("set " + holder + " RoundPointsManager." + field + " true");
		Execute("call Active.Set " + holder + " true");
		Program.Frame();
	}

	string Matrix() { return Saver.DeserializeObject(File.ReadAllText(Path.Combine(assets, "level_02s.xml"))); }

	[Fact]
	public void TheAnalysisWalksOutToTheWallsAndLeavesLinkedPoints()
	{
		Play(0);
		int length = Game.Log.Length;
		Execute("set RoundPoint_12ID PointScript.angles 90,30,-30,-90,-150,150",
			"add WarBall MainScriptToAnalizeLevel",
			"set WarBall MainScriptToAnalizeLevel.startRoundPoint RoundPoint_12ID",
			"set WarBall MainScriptToAnalizeLevel.prefab RoundPoint_12ID",
			"set WarBall MainScriptToAnalizeLevel.distanceBetweenPoints 10",
			"set WarBall MainScriptToAnalizeLevel.movingSpeed 20");
		Program.Wait(60);
		// From the centre, a net of points 10 apart in six directions up to the walls: 3 + 8 + 6, the start among them.
		PointScript[] points = GameObject.FindGameObjectsWithTag("RoundPoint").Where(p => p.name == "RoundPointObject").Select(p => p.GetComponent<PointScript>()).ToArray();
		Assert.Equal(16, points.Length);
		foreach (PointScript point in points)
		{
			Assert.InRange(Mathf.Max(Mathf.Abs(point.transform.position.x), Mathf.Abs(point.transform.position.z)), 5, 18);
			foreach (PointScript next in point.connectedPoints.Where(n => n != null))
				Assert.InRange(BaseAStarAlgorythm.DistanceIn2D(point.transform.position, next.transform.position), 9.5f, 10.5f);
		}
		// The way north (90 degrees) from the point 10 north of the centre ends at the wall.
		Assert.Contains("In OnCollisionEnter!!! other.gameObject.name = Wall", Game.Log.Substring(length));
		Assert.Null(points.Single(p => p.transform.position.z > 9 && Mathf.Abs(p.transform.position.x) < 1).connectedPoints[0]);
		Assert.Equal(6, GameObject.Find("RoundPoint_12ID").GetComponent<PointScript>().connectedPoints.Count(n => n != null));
	}

	[Fact]
	public void TheLevelsPointsGoToTheFileAndBackToTheBotsPaths()
	{
		Play(3);
		Manage("XMLManager", "createMatrixFlag");
		// The file is the one the level serves: the host's matrices are made this way.
		Assert.Equal(File.ReadAllText(Path.Combine(assets, "level_02s.xml")), XMLManager.LoadXML("level_02s.xml"));
		Execute("call SaveDistances.LoadSavedMatrix level_02s.xml");
		string[] values = Matrix().Split(';');
		Assert.Equal(25 * 25, values.Length);
		for (int i = 0; i < 25; i++)
			for (int j = 0; j < 25; j++)
				Assert.Equal(float.Parse(values[i * 25 + j]), (float)SaveDistances.Matrix[i][j]);
		Assert.Equal(40f, (float)SaveDistances.Matrix[0][24]);

		// A bot's path goes from round point to linked round point (a pickup's, at its point, may end it).
		PointScript[] points = RoundPointsManager.roundPointList;
		Vector3[] path = null;
		for (int i = 0; i < 60 && (path == null || path.Length < 2); i++)
		{
			Program.Wait(0.5f);
			path = GameObject.FindGameObjectsWithTag("Enemy").Select(b => b.GetComponent<AI>().aStarAlgorythm).Where(r => r != null)
				.Select(r => r.pathList.ToBuiltin(typeof(Vector3)) as Vector3[]).OrderBy(p => -p.Length).FirstOrDefault();
		}
		Assert.NotNull(path);
		Assert.True(path.Length >= 2);
		for (int i = 0; i + 1 < path.Length; i++)
		{
			PointScript point = points.Single(p => p.transform.position == path[i]);
			Assert.True(path[i + 1] == path[i] || point.connectedPoints.Any(n => n != null && n.transform.position == path[i + 1]));
		}
	}

	[Fact]
	public void DistancesAreTheShortestWaysAndAMissingWayStaysAtMaxFloat()
	{
		Play(0);
		// Three points of the grid in a row, 5 apart: 0 and 1 lead to each other, 1 leads to 2, and 2 nowhere.
		Execute("call Active.SetChildren RoundPointsManager false",
			"call Active.Set RoundPoint_0ID true", "call Active.Set RoundPoint_1ID true", "call Active.Set RoundPoint_2ID true",
			"set RoundPoint_0ID PointScript.connectedPoints RoundPoint_1ID",
			"set RoundPoint_1ID PointScript.connectedPoints RoundPoint_0ID,RoundPoint_2ID",
			"set RoundPoint_2ID PointScript.connectedPoints");
		Manage("XMLManager", "createMatrixFlag");
		Assert.Equal("0;5;10;5;0;5;2000000;2000000;0", Matrix());
	}

	[Fact]
	public void DeadEndsAreRemovedAndDuplicatesMerged()
	{
		Play(0);
		GameObject first = GameObject.Find("RoundPoint_0ID"), second = GameObject.Find("RoundPoint_1ID"), corner = GameObject.Find("RoundPoint_24ID");
		// The corner point leads nowhere; the second point is moved to 0.2 from the first.
		Execute("set RoundPoint_24ID PointScript.connectedPoints", "set RoundPoint_1ID Transform.position -10,0.5,-9.8");
		Manage("XMLManager", "deleteDeadends", "killDublicates", "reassignPointsId");
		Assert.Equal(23, GameObject.FindGameObjectsWithTag("RoundPoint").Length);
		// The bots' list holds the points that stay, no removed one.
		Assert.Equal(23, RoundPointsManager.roundPointList.Length);
		Assert.DoesNotContain(RoundPointsManager.roundPointList, p => !p);
		Assert.True(first);
		Assert.False(second);
		Assert.False(corner);
	}

	[Fact]
	public void ARamTakesTheTeleportWhenItIsTheShorterWay()
	{
		Game.StartMatch("0 4 1 EASY_BOT 50 0");
		// The medium arena's teleports join the grid's corners 0 and 4: from point 5, point 9 is 20 on foot and 10 by teleport.
		PointScript[] points = RoundPointsManager.roundPointList;
		AI bot = GameObject.FindWithTag("Enemy").GetComponent<AI>();
		bot.currentClosestPoint = points[5];
		((BaseAStarAlgorythm)UnityEngine.Object.FindObjectOfType(typeof(BaseAStarAlgorythm))).FindPathTo(
			new BaseAStarRequest { AIComponent = bot, targetPos = points[9].transform.position, isTaran = true });
		Assert.Equal(new[] { 5, 0, 9 }.Select(i => points[i].transform.position), bot.aStarAlgorythm.pathList.ToBuiltin(typeof(Vector3)) as Vector3[]);
	}

	[Fact]
	public void AnUnlistedMatrixIsAnEmptyString()
	{
		Assert.Equal("", XMLManager.LoadXML("level_06s.xml"));
		Assert.Contains("XMLManager.LoadXML(): NO SUCH XML FILE \"level_06s.xml\"", Game.Log);
	}
}
