// The player's console: prints what changes on screen (the loaded scene, shown popups and alerts, texts) and
// takes the player's commands, one a line: show, click, toggle, type, tap, key escape, pause, resume, wait, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public class GameConsole
	{
		readonly TextWriter output;
		string scene;
		readonly HashSet<GameObject> shown = new HashSet<GameObject>();
		readonly Dictionary<Text, string> texts = new Dictionary<Text, string>();

		public GameConsole(TextWriter output)
		{
			this.output = output;
		}

		/// <summary>Runs one command; false when the player quits.</summary>
		public bool Execute(string line)
		{
			try
			{
				return Command(line);
			}
			catch(Exception exception)
			{
				// As in Unity, a handler that throws is logged and the game goes on.
				Debug.LogException(exception);
				return true;
			}
		}

		bool Command(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) return true;
			string target = words.Length > 1 ? words[1] : null;
			switch(words[0])
			{
			case "quit":
				return false;
			case "show":
				Show();
				return true;
			case "wait":
				Run(float.Parse(target ?? "1", System.Globalization.CultureInfo.InvariantCulture));
				return true;
			case "key":
				if(target == "escape") Engine.PressKey(KeyCode.Escape);
				else output.WriteLine("no such key: " + target);
				break;
			case "click":
				// Of buttons that share a name, the first one that takes a click.
				Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == target && b.interactable) ?? Find<Button>(target);
				if(button != null && button.interactable) button.onClick.Invoke();
				else if(button != null) output.WriteLine(target + " is locked");
				break;
			case "toggle":
				Toggle toggle = Find<Toggle>(target);
				if(toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
				else if(toggle != null) output.WriteLine(target + " is locked");
				break;
			case "type":
				InputField field = Find<InputField>(target);
				if(field != null) field.text = words.Length > 2 ? words[2] : "";
				break;
			case "pause":
			case "resume":
				Engine.Pause(words[0] == "pause");
				break;
			case "tap":
				// Of objects that share a name, a symbol that a reel shows first.
				GameObject tapped = UnityEngine.Object.FindObjectsOfType<ReelController>().SelectMany(ShownSymbols)
					.FirstOrDefault(symbol => symbol.name == target && symbol.activeInHierarchy) ?? FindObject(target);
				if(tapped != null) Engine.Tap(tapped);
				break;
			default:
				output.WriteLine("commands: show, click <object>, toggle <object>, type <object> <text>, tap <object>, key escape, pause, resume, wait <seconds>, quit");
				return true;
			}
			Settle();
			return true;
		}

		/// <summary>Runs the frames until a scene change in progress has ended, and at least half a second.</summary>
		public void Settle()
		{
			Run(0.5f);
			for(int i = 0; i < 240 && LoadingController.instance != null && LoadingController.instance.gameObject.activeSelf; i++) Run(0.5f);
		}

		/// <summary>Runs the simulated seconds, printing what changes every quarter of a second.</summary>
		public void Run(float seconds)
		{
			for(float done = 0f; done < seconds; done += 0.25f)
			{
				Engine.Run(Math.Min(0.25f, seconds - done));
				Report();
			}
		}

		void Report()
		{
			if(Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				output.WriteLine("[scene] " + scene);
			}
			GameObject[] active = UnityEngine.Object.FindObjectsOfType<GameObject>();
			foreach(GameObject popup in active.Where(IsPopup).Where(popup => !shown.Contains(popup)))
			{
				output.WriteLine("[shown] " + popup.name);
			}
			shown.Clear();
			shown.UnionWith(active.Where(IsPopup));

			var now = UnityEngine.Object.FindObjectsOfType<Text>().ToDictionary(text => text, text => text.text);
			foreach(var text in now.Where(text => !string.IsNullOrEmpty(text.Value)))
			{
				if(!texts.TryGetValue(text.Key, out string before) || before != text.Value) output.WriteLine("[text] " + text.Key.name + ": " + text.Value);
			}
			texts.Clear();
			foreach(var text in now) texts[text.Key] = text.Value;
		}

		static bool IsPopup(GameObject gameObject)
		{
			return gameObject.name.Contains("Popup");
		}

		void Show()
		{
			output.WriteLine("scene " + Application.loadedLevelName);
			foreach(Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(text => !string.IsNullOrEmpty(text.text)))
			{
				output.WriteLine("  text " + text.name + ": " + text.text);
			}
			foreach(Button button in UnityEngine.Object.FindObjectsOfType<Button>())
			{
				output.WriteLine("  button " + button.name + (button.interactable ? "" : " (locked)"));
			}
			foreach(Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
			{
				output.WriteLine("  toggle " + toggle.name + (toggle.isOn ? " on" : " off"));
			}
			foreach(InputField field in UnityEngine.Object.FindObjectsOfType<InputField>())
			{
				output.WriteLine("  input " + field.name + ": " + field.text);
			}
		}

		/// <summary>The symbols a reel shows; none while the container it stopped on is back in the pool, as in a
		/// bonus round.</summary>
		static List<GameObject> ShownSymbols(ReelController reel)
		{
			try
			{
				return reel.GetActiveSymbols() ?? new List<GameObject>();
			}
			catch(ArgumentOutOfRangeException)
			{
				return new List<GameObject>();
			}
		}

		GameObject FindObject(string name)
		{
			GameObject found = UnityEngine.Object.FindObjectsOfType<GameObject>().FirstOrDefault(gameObject => gameObject.name == name);
			if(found == null) output.WriteLine("nothing on screen is called " + name);
			return found;
		}

		T Find<T>(string name) where T : Component
		{
			GameObject found = FindObject(name);
			T component = found == null ? null : found.GetComponent<T>();
			if(found != null && component == null) output.WriteLine(name + " has no " + typeof(T).Name);
			return component;
		}
	}
}
