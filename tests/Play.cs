using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host's own scenes, with a fresh save file, and plays host commands.
public static class Play
{
	public static List<string> output = new List<string>();

	public static void Start(bool keepPrefs = false)
	{
		Engine.Reset();
		if (!keepPrefs)
		{
			Engine.prefsPath = Path.Combine(Path.GetTempPath(), "towtruck-test-prefs-" + System.Environment.ProcessId + ".txt");
			File.Delete(Engine.prefsPath);
		}
		output.Clear();
		Engine.Output = output.Add;
		GameData.Reset();
		GameData.isOnSound = true;
		GameData.isOnBgm = true;
		GameData.currentLevel = 1;
		Scenes.Register();
		Application.LoadLevel("StartSurface");
	}

	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
			Commands.Run(command);
	}

	// Starts the game and plays up to level 1 with its crane opened and lifted.
	public static void StartLevel1()
	{
		Start();
		Run("click b_StartGame", "wait 1", "click Level1", "wait 5");
	}

	public static T Get<T>(string name) where T : Component
	{
		return Engine.Find(name).GetComponent<T>();
	}

	public static bool Printed(string text)
	{
		return output.Exists(line => line.Contains(text));
	}
}
