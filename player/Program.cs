// The host program: registers the game's scenes in build order and runs the player from scene 0,
// reading commands from the file named as the first argument, else from standard input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void RegisterScenes()
	{
		Engine.AddScene("Menu", MenuScene.Build);
		for (int level = 1; level <= 5; level++)
		{
			int l = level;
			Engine.AddScene("Level " + l, () => LevelScene.Build(l));
		}
		Engine.AddScene("Tutorial", TutorialScene.Build);
	}

	static int Main(string[] args)
	{
		RegisterScenes();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Player.Run(input, Console.Out);
		return 0;
	}
}
