// The player: does Unity's part for the game's scripts. It registers the scene table, loads the first scene and
// runs the console; see README for the commands and options.
using System;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string scene = "Loading";
			for(int i = 0; i < args.Length; i++)
			{
				string option = args[i];
				string value = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : null;
				switch(option)
				{
				case "--scene" when value != null: scene = value; break;
				case "--platform" when value != null: BuildSettings.platformTypeID = (EnumPlatformType)Enum.Parse(typeof(EnumPlatformType), value, true); break;
				case "--data-dir" when value != null: Engine.persistentDataPath = value; break;
				case "--debug": SceneTable.debugLevel = value == null ? LogManager.DEBUG_LEVEL.DEBUG : (LogManager.DEBUG_LEVEL)Enum.Parse(typeof(LogManager.DEBUG_LEVEL), value, true); break;
				default:
					Console.Error.WriteLine("usage: dotnet run --project player [-- --scene NAME] [--platform Android|IOS|Amazon|Facebook] [--data-dir DIR] [--debug [DEBUG|INFO|WARN|ERROR]]");
					return 2;
				}
			}

			var console = new GameConsole(Console.Out);
			SceneTable.Start(scene);
			console.Settle();
			string line;
			while((line = Console.ReadLine()) != null && console.Execute(line))
			{
			}
			return 0;
		}
	}
}
