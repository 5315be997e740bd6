/*
 * A static logger that filters messages by the level and debug switch in BuildSettings.instance
 * and writes them to the Unity console. Every public entry point first runs Initialize. Debug,
 * info and warn output need DebugMode on and a configured level at or below their own. Error
 * output ignores DebugMode. While BuildSettings.instance is null, every message is dropped and all
 * Enable properties report false.
 */
using UnityEngine;


using Parse;

public static class LogManager
{
		/// <summary>
		/// A lower configured level lets more through: a DebugLevel of WARN allows WARN and ERROR
		/// messages and drops DEBUG and INFO.
		/// </summary>
		public enum DEBUG_LEVEL:int
		{
				DEBUG=0,
				INFO,
				WARN,
				ERROR
		}

		private static bool initalized = false;
		private static void Initialize ()
		{
				if (!initalized) {

						Debug.Log ("=================================================");
						Debug.Log ("Initialize BuildSettings for LogManager");
			
						if (BuildSettings.instance != null) {

								Debug.Log ("DebugLevel : " + BuildSettings.instance.DebugLevel);
								Debug.Log ("DebugMode : " + BuildSettings.instance.DebugMode);

						}

						Debug.Log ("=================================================");

						// This is set even when BuildSettings.instance was null, so later calls
						// never print the settings.
						initalized = true;
				}
		}

		public static void D (string message)
		{
				D (null, message);		
		}

		/// <summary>
		/// Logs at debug level whether obj is null, appending " : null" or " : ok". Object is
		/// UnityEngine.Object, whose == also treats destroyed objects as null.
		/// </summary>
		public static void O(string message, Object obj)
		{
				D (null
				   , message + " : " + (obj==null?"null":"ok") );
		}

		public static void D(Object classObject, string message)
		{

				Initialize ();

				if (BuildSettings.instance != null && BuildSettings.instance.DebugMode && (int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.DEBUG) {

						printLog(DEBUG_LEVEL.DEBUG,classObject,message);
				}
		
		}

		/// <summary>
		/// Writes one debug line per key. The keys are enumerated even when debug output is off,
		/// and each line goes through the same filter.
		/// </summary>
		public static void D (string message, ParseObject parse)
		{
				foreach (string key in parse.Keys) {
						D (message + ", key : " + key + ", value : " + (parse [key] == null ? "null" : parse [key]));
				}
		}

		public static void I(string message)
		{
				I(null,message);
		}
		
		public static void I(Object classObject, string message)
		{
				Initialize ();

				if (BuildSettings.instance != null && BuildSettings.instance.DebugMode && (int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.INFO) {
			
						printLog(DEBUG_LEVEL.INFO,classObject,message);
				}
		}

		public static void W(string message)
		{
				W(null,message);
		}
		
		public static void W(Object classObject, string message)
		{
				Initialize ();

				if (BuildSettings.instance != null && BuildSettings.instance.DebugMode && (int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.WARN) {
			
						printLog(DEBUG_LEVEL.WARN,classObject,message);
				}
		}	

		public static void E(string message)
		{	
				E(null,message);	
		}
		
		public static void E(Object classObject,string message)
		{
				Initialize ();

				// Errors pass whenever the level allows them, whether DebugMode is on or off.
				if (BuildSettings.instance != null && (int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.ERROR) {
			
						printLog(DEBUG_LEVEL.ERROR,classObject,message);
				}
		}




		/// <summary>
		/// These properties give the same pass or drop decision as D, I, W and E at each level,
		/// without logging anything.
		/// </summary>
		public static bool EnableDebugLog {
				get {
						if (BuildSettings.instance != null) {

								return (BuildSettings.instance.DebugMode && (int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.DEBUG);
						} else {
								return false;
						}
				}
		}

		public static bool EnableInfoLog {
				get {
						if (BuildSettings.instance != null) {

								return (BuildSettings.instance.DebugMode && (int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.INFO);
						} else {
								return false;
						}
				}
		}

		public static bool EnableWarnLog {
				get {
						if (BuildSettings.instance != null) {

								return (BuildSettings.instance.DebugMode && (int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.WARN);
						} else {
								return false;
						}
				}
		}


		public static bool EnableErrorLog {
				get {
						if (BuildSettings.instance != null) {

								return ((int)BuildSettings.instance.DebugLevel <= (int)DEBUG_LEVEL.ERROR);
						} else {
								return false;
						}
				}
		}


		/// <summary>
		/// The output format is [LEVEL][Full.Type.Name] message. A null classObject prints Unknown,
		/// so W("The Camera Object is Null") gives [WARN][Unknown] The Camera Object is Null.
		/// </summary>
		private static void printLog(DEBUG_LEVEL debugLevel, Object classObject, string message){

				string className = "Unknown";

				if (classObject != null) {
						className = classObject.GetType ().FullName;
				}

				string printMessage = string.Format ("[{0}][{1}] {2}", debugLevel, className, message);

				// Warn and error messages go to LogWarning and LogError. Debug and info messages
				// go to Debug.Log.
				switch (debugLevel) {
				case DEBUG_LEVEL.WARN:
						Debug.LogWarning(printMessage);
						break;
				case DEBUG_LEVEL.ERROR:
						Debug.LogError(printMessage);
						break;
				case DEBUG_LEVEL.DEBUG:
				case DEBUG_LEVEL.INFO:
						Debug.Log(printMessage);
						break;
				}

				
		
		}
}
