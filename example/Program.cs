// The host: starts the game in StartSurface and plays the commands read from standard input, one
// a line (see Commands). `--phone` starts as an Android phone (steering dial instead of keys).
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (Array.IndexOf(args, "--phone") >= 0)
			Engine.platform = RuntimePlatform.Android;

		Scenes.Register();
		Application.LoadLevel("StartSurface");

		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
			Commands.Run(line);

		// end of input quits, as `quit` does
		if (!Engine.quitRequested)
			Application.Quit();
		return 0;
	}
}
