// Stand-in for UnityEngine.GameObject (Unity 5.0): a named object with a transform, its components and its
// active state; activating or deactivating it runs the components' lifecycle through Engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();

		[SerializeField]
		bool m_IsActive = true;

		internal bool dontDestroyOnLoad;

		// A prefab: kept outside the loaded scenes, so it is never found, updated or woken.
		internal bool isAsset;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new RectTransform { gameObject = this });
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_IsActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = transform.parent;
				return m_IsActive && !destroyed && (parent == null ? !isAsset : parent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if(m_IsActive != value) Engine.ChangeHierarchy(this, () => m_IsActive = value);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			Engine.Added(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>The components of this object and its children that are active, depth first.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			return transform.Subtree().Where(child => child.gameObject.activeInHierarchy)
				.SelectMany(child => child.gameObject.components).OfType<T>().ToArray();
		}
	}
}
