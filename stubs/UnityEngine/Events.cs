// Stand-in for UnityEngine.Events and UnityEngine.EventSystems.UIBehaviour (Unity 5.0): events that keep
// their listeners and call them in order on Invoke; and UnityEditor.Events.UnityEventTools, through which the
// host wires a listener as the inspector does: a persistent one, called first and kept by RemoveAllListeners.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		internal readonly List<UnityAction> persistentListeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public override void RemoveAllListeners()
		{
			listeners.Clear();
		}

		public void Invoke()
		{
			foreach(UnityAction listener in persistentListeners.Concat(listeners).ToArray()) listener();
		}
	}

	public abstract class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public override void RemoveAllListeners()
		{
			listeners.Clear();
		}

		public void Invoke(T0 arg0)
		{
			foreach(UnityAction<T0> listener in listeners.ToArray()) listener(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return enabled && gameObject.activeInHierarchy;
		}
	}
}

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		public static void AddPersistentListener(UnityEngine.Events.UnityEvent unityEvent, UnityEngine.Events.UnityAction call)
		{
			unityEvent.persistentListeners.Add(call);
		}
	}
}
