/*
 * Reads the command line into start settings and a list of commands, starts one run with
 * Game.Start, then hands each command to Game.Run in order; it returns 0 unless an exception ends
 * the process.
 */
using System;
using System.Collections.Generic;

public static class Program
{
	public static int Main (string[] args)
	{
		string scene = "2_Lobby";
		int seed = 1, width = 1080, height = 1920;
		List<string> commands = new List<string>(), prefs = new List<string>();
		// Options consume the next argument, so an option at the very end throws; --screen takes
		// WIDTHxHEIGHT such as 720x1280; "StageTool" picks the scene only as the first argument,
		// later it becomes a command; a command with spaces must arrive as one quoted argument.
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--seed") seed = int.Parse(args[++i]);
			else if (args[i] == "--screen") {
				string[] size = args[++i].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
			else if (args[i] == "--pref") prefs.Add(args[++i]);
			else if (i == 0 && args[i] == "StageTool") scene = args[i];
			else commands.Add(args[i]);
		}
		Game.Start(scene, seed, width, height, prefs.ToArray());
		foreach (string command in commands) Game.Run(command);
		return 0;
	}
}
