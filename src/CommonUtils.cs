/*
 * Collects components of type T from transform hierarchies. FindAll walks a transform and its
 * descendants depth-first into one shared list and skips duplicates. The FromAllObject variants
 * start that walk from every root object returned by FindObjectsOfType. FindOne checks only direct
 * children.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class CommonUtils<T> where T : class
{
		/// <summary>
		/// A null list is replaced by a new one, so callers may pass null and must use the returned
		/// list. The node itself is checked before its children.
		/// </summary>
		public static List<T> FindAll (List<T> list, Transform transform)
		{
				if (list == null) {
						list = new List<T> ();
				}

				T element = transform.gameObject.GetComponent (typeof(T)) as T;

				if (element != null && !list.Contains (element)) {
						list.Add (element);
				}

				for (int index = 0; index < transform.childCount; index++) {
						Transform childTransform = transform.GetChild (index);

						// A child that has children of its own is handled by recursion, which also
						// tests that child at the top of the recursive call. Leaf children are
						// tested inline.
						if (childTransform.childCount > 0) {
								FindAll (list, childTransform);
						} else {

								T childElement = childTransform.gameObject.GetComponent (typeof(T)) as T;
								if (childElement != null && !list.Contains (childElement)) {
										list.Add (childElement);
								}
						}
				}

				return list;
		}

		/// <summary>
		/// Checks only direct children, not the transform itself or deeper descendants. Returns the
		/// first match in child order, or null if there is none.
		/// </summary>
		public static T FindOne (Transform transform)
		{

				for (int index = 0; index < transform.childCount; index++) {

						Transform childTransform = transform.GetChild (index);

						T element = childTransform.gameObject.GetComponent (typeof(T)) as T;

						if (element != null) {
								return element;
						}
				}

				return null;
		}

		public static List<T> FindAllFromAllObject ()
		{
		
				List<T> list = new List<T> ();

				GameObject[] allGameObject = GameObject.FindObjectsOfType<GameObject> ();

				foreach (GameObject gameObject in allGameObject) {

						if (gameObject.transform.parent == null) {
								// Every call appends to the same list, so the result gathers
								// matches from all roots in FindObjectsOfType order without
								// duplicates.
								list = FindAll (list, gameObject.transform);
						}
				}

				return list;
		}

		public static T FindOneFromAllObject ()
		{
				GameObject[] allGameObject = GameObject.FindObjectsOfType<GameObject> ();

				foreach (GameObject gameObject in allGameObject) {
			
						if (gameObject.transform.parent == null) {
								// Each root gets a fresh list, and the method stops at the first
								// root whose hierarchy holds a match. Returns null when no root
								// has one.
								List<T> list = FindAll (null, gameObject.transform);
				
								if (list != null && list.Count > 0) {
										return list [0];
								}
						}
				}

				return null;
		}
}
