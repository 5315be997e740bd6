// Stand-in for Unity's Input, KeyCode, Touch, TouchPhase, Camera, Ray, RaycastHit, Collider and Physics
// (Unity 5.0). The host feeds keys and taps through Engine; a raycast hits the object tapped in that frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began, Moved, Stationary, Ended, Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; internal set; }

		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static Collider tapQueued;

		// The object under this frame's touch.
		internal static Collider tapped;

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static int touchCount
		{
			get { return tapped ? 1 : 0; }
		}

		public static Touch GetTouch(int index)
		{
			return new Touch { position = new Vector2(Screen.width / 2f, Screen.height / 2f), phase = TouchPhase.Began };
		}

		internal static void Press(KeyCode key)
		{
			keysQueued.Add(key);
		}

		internal static void Tap(Collider target)
		{
			tapQueued = target;
		}

		internal static void BeginFrame()
		{
			keysDown.UnionWith(keysQueued);
			keysQueued.Clear();
			tapped = tapQueued;
			tapQueued = null;
		}

		internal static void EndFrame()
		{
			keysDown.Clear();
			tapped = null;
		}
	}

	public class Collider : Component
	{
	}

	public struct Ray
	{
		public Vector3 origin { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit { collider = Input.tapped };
			return Input.tapped;
		}
	}

	public class Camera : Behaviour
	{
		[SerializeField]
		Rect m_Rect = new Rect { width = 1f, height = 1f };

		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		/// <summary>The first enabled camera of the loaded scenes.</summary>
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.enabled); }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = position };
		}
	}
}
