using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The program as the host runs it, started once for all tests (the engine's state is static), on a
/// first run: the settings start empty and stay in memory, so the tests never write the settings file.
/// </summary>
static class Game
{
	static readonly StringWriter text = new StringWriter();
	static readonly TextWriter log = TextWriter.Synchronized(text);

	/// <summary>Everything the program printed.</summary>
	public static string Log { get { lock (log) return text.ToString(); } }

	/// <summary>Starts the program when no test did, waits for the menu and goes back to its start menu.</summary>
	public static void ToStartMenu()
	{
		if (Application.loadedLevelName == null)
		{
			Console.SetOut(log);
			PlayerPrefsAM.FromString("");
			Application.dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "game.apk");
			Program.fast = true;
			Program.Start();
		}
		// The splash loads the menu by itself; a level is left as PauseManagerScript.ExitGame leaves it.
		if (Application.loadedLevelName != "Splash" && Application.loadedLevelName != "MainMenu") Application.LoadLevel("MainMenu");
		for (int i = 0; i < 1000 && Application.loadedLevelName != "MainMenu"; i++) Program.Frame();
		// Back leads at most two menus up; on the start menu the tap falls on nothing.
		Tap("55 30", "55 30");
	}

	public static void Tap(params string[] points)
	{
		foreach (string point in points) Program.Execute("tap " + point);
	}

	/// <summary>Starts a quick game from wherever the program is (the menu and every level carry a GameManager) with a fixed seed, so that its bots play alike each run, and waits out the countdown.</summary>
	public static void StartMatch(string arguments)
	{
		if (Application.loadedLevelName == null) ToStartMenu();
		int loads = Count("Loaded level");
		UnityEngine.Random.seed = 1;
		Program.Execute("call GameManager.StartQuickGame " + arguments);
		for (int i = 0; i < 100 && Count("Loaded level") == loads; i++) Program.Frame();
		Program.Wait(4);
	}

	/// <summary>How often the program printed the text.</summary>
	public static int Count(string text) { return (Log.Length - Log.Replace(text, "").Length) / text.Length; }
}
