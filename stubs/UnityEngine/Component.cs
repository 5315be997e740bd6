// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (Unity 5.0): what hangs on a GameObject.
// MonoBehaviour's messages (Awake, Start, Update, ...) are found by name and called by Engine.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		// Set once Awake has run (or was not due), and once Start has run.
		internal bool awoken;
		internal bool started;

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		internal bool onEnableSent;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if(m_Enabled == value) return;
				m_Enabled = value;
				if(!value) Engine.Disable(this);
				else if(awoken && gameObject.activeInHierarchy) Engine.Enable(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine up to its first yield now, and on from the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if(!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutine.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine)
		{
			if(routine != null) routine.Stop();
		}
	}
}
