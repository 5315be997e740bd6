// Stand-in for UnityEngine.Object (Unity 5.0): the base of every engine object, with Unity's rule that a
// destroyed object equals null, and the static Destroy / DontDestroyOnLoad / FindObjectsOfType / Instantiate.
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastInstanceId;

		readonly int instanceId = ++lastInstanceId;

		[SerializeField]
		string m_Name = "";

		internal bool destroyed;

		public string name
		{
			get { return this is Component component && (object)component.gameObject != null ? component.gameObject.name : m_Name; }
			set
			{
				if(this is Component component && (object)component.gameObject != null) component.gameObject.name = value;
				else m_Name = value;
			}
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object obj)
		{
			return (object)obj == null || obj.destroyed;
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public static bool operator ==(Object x, Object y)
		{
			if((object)x == null || (object)y == null)
			{
				return IsNull(x) && IsNull(y);
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			return other is Object obj ? this == obj : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		/// <summary>Destroys the object at the end of the frame, as Unity does.</summary>
		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject gameObject = target as GameObject ?? (target as Component)?.gameObject;
			if(gameObject != null) gameObject.dontDestroyOnLoad = true;
		}

		/// <summary>The live objects of the loaded scenes, active ones only; no assets.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var activeObjects = Engine.GameObjects().Where(gameObject => gameObject.activeInHierarchy);
			if(typeof(GameObject) == typeof(T)) return activeObjects.Cast<T>().ToArray();
			return activeObjects.SelectMany(gameObject => gameObject.components).OfType<T>().ToArray();
		}

		/// <summary>A copy of the object's tree with its components and their serialized field values.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return Engine.Instantiate(original);
		}
	}
}
