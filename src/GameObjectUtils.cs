/*
 * Lists the scene's root objects found by FindObjectsOfType, logs each root name, and leaves out
 * roots whose name appears in BuildSettings.IMMUTABLE_OBJECT_NAME_LIST.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectUtils
{
		public GameObjectUtils ()
		{			
		}

		public static List<GameObject> GetAllRootGameObject ()
		{
				List<GameObject> result = new List<GameObject> ();
		
				GameObject[] allGameObject = GameObject.FindObjectsOfType<GameObject>();
		
				for (int i=0; i<allGameObject.Length; i++) {
			
						if (allGameObject [i].transform.parent == null) {
				
								LogManager.D ("allGameObject[i].name : " + allGameObject [i].name);
				
								// Matching is by exact name, so every root that shares a listed
								// name is excluded.
								if (BuildSettings.IMMUTABLE_OBJECT_NAME_LIST.IndexOf (allGameObject [i].name) < 0)
					
										result.Add (allGameObject [i]);
						}
				}
		
				return result;
		}
}
