// The host side of the engine stand-in: what Unity's player does around the game's scripts. The host (the
// player, a test) registers the scene table, loads a scene and steps the frame loop over simulated time,
// feeds keys and taps, and gives a scene's empty inspector references blank placeholder objects.
// Objects' lifecycle runs here: Awake/OnEnable, Start, FixedUpdate/Update/LateUpdate, OnApplicationPause,
// OnDisable/OnDestroy, found by method name on each MonoBehaviour as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Simulated seconds per frame.</summary>
		public static float frameTime = 1f / 60f;

		public static int screenWidth = 1280;
		public static int screenHeight = 720;

		public static string version = "1.0";

		static string dataPath;

		/// <summary>Application.persistentDataPath: the folder the game keeps its files in.</summary>
		public static string persistentDataPath
		{
			get { return dataPath ?? Path.Combine(Environment.CurrentDirectory, "PersistentData"); }
			set { dataPath = value; }
		}

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<(string name, bool additive, AsyncOperation operation)> loads = new List<(string, bool, AsyncOperation)>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly List<(float time, Animator animator, string parameter, string method)> animationEvents = new List<(float, Animator, string, string)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int deferDepth;

		internal static string loadedLevelName;

		/// <summary>Adds a scene to the table: build creates its root objects with their components and values.</summary>
		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();

			LoadScenes();
			foreach(Behaviour behaviour in Behaviours().Where(behaviour => behaviour.awoken && !behaviour.started))
			{
				behaviour.started = true;
				if(Send(behaviour, "Start") is IEnumerator routine) ((MonoBehaviour)behaviour).StartCoroutine(routine);
			}

			Broadcast("FixedUpdate");
			Coroutine.Resume(Coroutine.Phase.FixedUpdate);
			Broadcast("Update");
			Coroutine.Resume(Coroutine.Phase.Frame);
			FireAnimationEvents();
			Broadcast("LateUpdate");
			Coroutine.Resume(Coroutine.Phase.EndOfFrame);

			foreach(Object obj in destroyQueue.ToArray()) DestroyNow(obj);
			destroyQueue.Clear();
			Input.EndFrame();
		}

		/// <summary>Ends the world: every object is destroyed at once and every routine, load and event
		/// is dropped, as when the application quits; the scene table stays.</summary>
		public static void Reset()
		{
			foreach(GameObject root in GameObjects().Where(gameObject => gameObject.transform.parent == null)) DestroyNow(root);
			loads.Clear();
			destroyQueue.Clear();
			pendingWake.Clear();
			animationEvents.Clear();
			Coroutine.Clear();
			loadedLevelName = null;
			Time.timeScale = 1f;
			Advertisements.Advertisement.initialized = false;
		}

		/// <summary>Runs the frames that the given simulated seconds take.</summary>
		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / frameTime - 0.001f);
			for(int i = 0; i < frames; i++) Step();
		}

		/// <summary>The application leaves (paused) or comes back: every active MonoBehaviour gets
		/// OnApplicationPause(paused), as Unity sends it.</summary>
		public static void Pause(bool paused)
		{
			foreach(Behaviour behaviour in Behaviours().ToArray()) Send(behaviour, "OnApplicationPause", paused);
		}

		/// <summary>The key reads as pressed during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		/// <summary>A touch begins on the object during the next frame; a raycast then hits it.</summary>
		public static void Tap(GameObject target)
		{
			Input.Tap(target.GetComponent<Collider>() ?? target.AddComponent<Collider>());
		}

		/// <summary>Gives the null serialized Object fields of the game's components in the tree blank
		/// placeholder objects named after the field: a child object for a GameObject or an engine component,
		/// a blank asset for a Sprite or an AudioClip; null arrays and lists become empty ones.</summary>
		public static void FillPlaceholders(GameObject root)
		{
			foreach(Transform node in root.transform.Subtree().ToArray())
			{
				foreach(Component component in node.gameObject.components.ToArray())
				{
					if(component.GetType().Assembly == typeof(Engine).Assembly) continue;
					foreach(FieldInfo field in SerializedFields(component.GetType()))
					{
						object value = field.GetValue(component);
						object filled = Fill(field.FieldType, value, field.Name, node.gameObject);
						if(filled != value) field.SetValue(component, filled);
					}
				}
			}
		}

		static object Fill(Type type, object value, string name, GameObject owner)
		{
			if(type.IsArray && IsObjectType(type.GetElementType()))
			{
				var array = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
				for(int i = 0; i < array.Length; i++)
				{
					if(array.GetValue(i) == null) array.SetValue(Placeholder(type.GetElementType(), name + i, owner), i);
				}
				return array;
			}
			if(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && IsObjectType(type.GetGenericArguments()[0]))
			{
				var list = (IList)value ?? (IList)Activator.CreateInstance(type);
				for(int i = 0; i < list.Count; i++)
				{
					if(list[i] == null) list[i] = Placeholder(type.GetGenericArguments()[0], name + i, owner);
				}
				return list;
			}
			if(IsObjectType(type) && (Object)value == null) return Placeholder(type, name, owner) ?? value;
			return value;
		}

		static bool IsObjectType(Type type)
		{
			return typeof(Object).IsAssignableFrom(type);
		}

		static Object Placeholder(Type type, string name, GameObject owner)
		{
			if(type.Assembly != typeof(Engine).Assembly || type.IsAbstract) return null;
			if(!typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
			{
				var asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
				return asset;
			}

			var placeholder = new GameObject(name);
			placeholder.transform.SetParent(owner.transform);
			if(type == typeof(GameObject)) return placeholder;
			return placeholder.GetComponent(type) ?? placeholder.AddComponent(type);
		}

		/// <summary>A prefab: an object kept outside the scenes, for Instantiate to copy.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name) { isAsset = true };
		}

		internal static void Register(GameObject gameObject)
		{
			gameObjects.Add(gameObject);
		}

		internal static GameObject[] GameObjects()
		{
			return gameObjects.ToArray();
		}

		internal static AsyncOperation Load(string name, bool additive)
		{
			var operation = new AsyncOperation();
			loads.Add((name, additive, operation));
			return operation;
		}

		static void LoadScenes()
		{
			foreach(var load in loads.ToArray())
			{
				loads.Remove(load);
				if(load.name == null || !scenes.TryGetValue(load.name, out Action build))
				{
					Debug.LogError("Level '" + load.name + "' couldn't be loaded because it is not in the scene table");
				}
				else
				{
					if(!load.additive)
					{
						foreach(GameObject root in GameObjects().Where(gameObject => gameObject.transform.parent == null && !gameObject.isAsset && !gameObject.dontDestroyOnLoad))
						{
							DestroyNow(root);
						}
					}
					loadedLevelName = load.name;
					Deferred(build);
				}
				load.operation.progress = 1f;
				load.operation.isDone = true;
			}
		}

		// Objects made inside wake only at the end, once their values are set, as a scene's or a copy's do.
		static void Deferred(Action action)
		{
			deferDepth++;
			try
			{
				action();
			}
			finally
			{
				deferDepth--;
			}
			if(deferDepth > 0) return;

			Component[] components = pendingWake.ToArray();
			pendingWake.Clear();
			foreach(Component component in components)
			{
				if(!component.destroyed && !component.awoken && component.gameObject.activeInHierarchy) Wake(component);
			}
		}

		internal static void Added(Component component)
		{
			if(deferDepth > 0) pendingWake.Add(component);
			else if(component.gameObject.activeInHierarchy) Wake(component);
		}

		static void Wake(Component component)
		{
			if(!component.awoken)
			{
				component.awoken = true;
				Send(component, "Awake");
			}
			if(component is Behaviour behaviour && behaviour.enabled && !component.destroyed && component.gameObject.activeInHierarchy)
			{
				Enable(behaviour);
			}
		}

		static void Sleep(Component component)
		{
			if(component is Behaviour behaviour) Disable(behaviour);
			if(component is MonoBehaviour monoBehaviour) Coroutine.StopAll(monoBehaviour);
		}

		internal static void Enable(Behaviour behaviour)
		{
			if(behaviour.onEnableSent) return;
			behaviour.onEnableSent = true;
			Send(behaviour, "OnEnable");
		}

		internal static void Disable(Behaviour behaviour)
		{
			if(!behaviour.onEnableSent) return;
			behaviour.onEnableSent = false;
			Send(behaviour, "OnDisable");
		}

		/// <summary>Makes a change to the tree, then wakes what it activated and puts to sleep what it deactivated.</summary>
		internal static void ChangeHierarchy(GameObject root, Action change)
		{
			var wasActive = new HashSet<GameObject>(root.transform.Subtree().Select(node => node.gameObject).Where(gameObject => gameObject.activeInHierarchy));
			change();
			foreach(Transform node in root.transform.Subtree().ToArray())
			{
				GameObject gameObject = node.gameObject;
				if(gameObject.activeInHierarchy == wasActive.Contains(gameObject)) continue;
				foreach(Component component in gameObject.components.ToArray())
				{
					if(!gameObject.activeInHierarchy) Sleep(component);
					else if(deferDepth == 0) Wake(component);
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if(obj && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if(!obj) return;

			if(obj is GameObject gameObject)
			{
				Transform[] nodes = gameObject.transform.Subtree().ToArray();
				foreach(Transform node in nodes)
				{
					if(node.gameObject.activeInHierarchy) Array.ForEach(node.gameObject.components.ToArray(), Sleep);
				}
				foreach(Transform node in nodes)
				{
					foreach(Component component in node.gameObject.components.ToArray())
					{
						if(component.awoken) Send(component, "OnDestroy");
						component.destroyed = true;
					}
				}
				foreach(Transform node in nodes)
				{
					node.gameObject.destroyed = true;
					gameObjects.Remove(node.gameObject);
				}
				gameObject.transform.SetParent(null);
			}
			else if(obj is Component component && !(obj is Transform))
			{
				if(component.gameObject.activeInHierarchy) Sleep(component);
				if(component.awoken) Send(component, "OnDestroy");
				component.gameObject.components.Remove(component);
				component.destroyed = true;
			}
			else
			{
				obj.destroyed = true;
			}
		}

		internal static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if(source == null)
			{
				// An asset such as an AudioClip: a new one of its type with its serialized fields.
				var asset = (T)Activator.CreateInstance(original.GetType());
				foreach(FieldInfo field in SerializedFields(original.GetType())) field.SetValue(asset, field.GetValue(original));
				asset.name = original.name + "(Clone)";
				return asset;
			}

			var copies = new Dictionary<Object, Object>();
			Deferred(() => {
				CopyTree(source, copies);
				foreach(var pair in copies)
				{
					foreach(FieldInfo field in SerializedFields(pair.Key.GetType()))
					{
						field.SetValue(pair.Value, Copy(field.GetValue(pair.Key), copies));
					}
				}
				copies[source].name = source.name + "(Clone)";
			});
			return (T)copies[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> copies)
		{
			var copy = new GameObject(source.name);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			foreach(Component component in source.components.Skip(1))
			{
				copies[component] = copy.AddComponent(component.GetType());
			}
			foreach(Transform child in source.transform.children)
			{
				CopyTree(child.gameObject, copies).transform.SetParent(copy.transform);
			}
			return copy;
		}

		static object Copy(object value, Dictionary<Object, Object> copies)
		{
			switch(value)
			{
			case Object obj:
				return copies.TryGetValue(obj, out Object copy) ? copy : obj;
			case Array array:
				var arrayCopy = (Array)array.Clone();
				for(int i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
				return arrayCopy;
			case IList list when value.GetType().IsGenericType:
				var listCopy = (IList)Activator.CreateInstance(value.GetType());
				foreach(object item in list) listCopy.Add(Copy(item, copies));
				return listCopy;
			default:
				return value;
			}
		}

		// The fields Unity serializes: public or [SerializeField], not static, readonly, [NonSerialized],
		// delegates or events.
		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for(; type != null && type != typeof(object); type = type.BaseType)
			{
				foreach(FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(field.FieldType)
						|| typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType)) continue;
					if(field.IsPublic || field.IsDefined(typeof(SerializeField))) yield return field;
				}
			}
		}

		internal static void Schedule(Animator animator, string parameter, string method, float time)
		{
			animationEvents.Add((Time.time + time, animator, parameter, method));
		}

		internal static void Unschedule(Animator animator, string parameter)
		{
			animationEvents.RemoveAll(animationEvent => animationEvent.animator == (object)animator && (parameter == null || animationEvent.parameter == parameter));
		}

		// An event whose time has come calls its method on every MonoBehaviour of the animator's object.
		static void FireAnimationEvents()
		{
			foreach(var animationEvent in animationEvents.Where(animationEvent => animationEvent.time <= Time.time).ToArray())
			{
				animationEvents.Remove(animationEvent);
				Animator animator = animationEvent.animator;
				if(!animator || !animator.enabled || !animator.gameObject.activeInHierarchy) continue;
				foreach(MonoBehaviour behaviour in animator.gameObject.GetComponents<MonoBehaviour>())
				{
					Send(behaviour, animationEvent.method);
				}
			}
		}

		static IEnumerable<Behaviour> Behaviours()
		{
			foreach(GameObject gameObject in GameObjects())
			{
				foreach(Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToArray())
				{
					if(behaviour.enabled && !behaviour.destroyed && gameObject.activeInHierarchy) yield return behaviour;
				}
			}
		}

		static void Broadcast(string message)
		{
			foreach(Behaviour behaviour in Behaviours())
			{
				if(behaviour.started && behaviour is MonoBehaviour) Send(behaviour, message);
			}
		}

		/// <summary>Calls the component's method of that name with the arguments, if it has one.</summary>
		internal static object Send(Component component, string message, params object[] args)
		{
			if(!(component is MonoBehaviour)) return null;

			Type type = component.GetType();
			if(!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for(Type declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
				{
					method = declaring.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Array.ConvertAll(args, arg => arg.GetType()), null);
				}
				messages[(type, message)] = method;
			}
			if(method == null) return null;

			try
			{
				return method.Invoke(component, args);
			}
			catch(TargetInvocationException exception)
			{
				Debug.LogException(exception.InnerException);
				return null;
			}
		}
	}
}
