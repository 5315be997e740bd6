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
			for(int i = 0; i + 1 < args.Length; i += 2)
			{
				switch(args[i])
				{
				case "--scene": scene = args[i + 1]; break;
				case "--platform": BuildSettings.platformTypeID = (EnumPlatformType)Enum.Parse(typeof(EnumPlatformType), args[i + 1], true); break;
				case "--data-dir": Engine.persistentDataPath = args[i + 1]; break;
				default:
					Console.Error.WriteLine("usage: dotnet run --project player [-- --scene NAME] [--platform Android|IOS|Amazon|Facebook] [--data-dir DIR]");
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
