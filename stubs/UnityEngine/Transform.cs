// Stand-in for UnityEngine.Transform and RectTransform (Unity 5.0): the object tree with local position,
// rotation and scale. Every GameObject here carries a RectTransform, so UI code finds its size on any object.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();

		Transform parentTransform;

		[SerializeField]
		Vector3 m_LocalPosition;

		[SerializeField]
		Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);

		[SerializeField]
		Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// No rendering here: world rotation is kept as the local one.
		public Quaternion rotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform FindChild(string name)
		{
			return children.FirstOrDefault(child => child.name == name);
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if(parentTransform == parent) return;

			Engine.ChangeHierarchy(gameObject, () => {
				if(parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = parent;
				if(parent != null) parent.children.Add(this);
			});
		}

		public void DetachChildren()
		{
			foreach(Transform child in children.ToArray())
			{
				child.SetParent(null);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		/// <summary>This transform and every transform below it, depth first.</summary>
		internal IEnumerable<Transform> Subtree()
		{
			yield return this;
			foreach(Transform child in children.ToArray())
			{
				foreach(Transform descendant in child.Subtree()) yield return descendant;
			}
		}
	}

	public class RectTransform : Transform
	{
		[SerializeField]
		Vector2 m_SizeDelta;

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}
	}
}
