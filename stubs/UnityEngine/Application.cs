// Stand-in for Unity's Application, Screen, SleepTimeout, SystemInfo, SystemLanguage, Time, Debug and Random
// (Unity 5.0). Levels load through Engine's scene table; paths, screen size and version come from Engine's
// settings; time is the simulated time of Engine's frame loop; Debug writes to the console.
using System;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Chinese, English, French, German, Japanese, Korean, Spanish, Unknown
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;

		public static string loadedLevelName
		{
			get { return Engine.loadedLevelName; }
		}

		/// <summary>Unloads the scenes but the objects kept on load, then loads the level at the next frame.</summary>
		public static void LoadLevel(string name)
		{
			Engine.Load(name, false);
		}

		/// <summary>Loads the level at the next frame beside the loaded ones.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return Engine.Load(levelName, true);
		}

		// No browser here: the address is only shown.
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory; }
		}

		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(Engine.persistentDataPath).FullName; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static string version
		{
			get { return Engine.version; }
		}
	}

	public static class Screen
	{
		public static int sleepTimeout { get; set; }

		public static int width
		{
			get { return Engine.screenWidth; }
		}

		public static int height
		{
			get { return Engine.screenHeight; }
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		/// <summary>An id made once and kept in the persistent data folder, so it is stable for that folder.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if(!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file);
			}
		}
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;

		public static float deltaTime { get; internal set; }

		internal static float time;

		internal static int frameCount;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			LogError(exception);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		/// <summary>An int from min up to, not including, max.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : random.Next(min, max);
		}
	}
}
