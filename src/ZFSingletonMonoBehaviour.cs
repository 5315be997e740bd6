/*
 * Generic singleton base: the first awakened object fills instance, and Start waits for
 * BuildSettings.instance, runs the subclass's Initialize coroutine, then sets the flag that
 * Initialized reports.
 */
using UnityEngine;

using System.Collections;

using Parse;

public abstract class ZFSingletonMonoBehaviour<T> : MonoBehaviour, LoadingInitializer where T : MonoBehaviour
{
	/// <summary>
	/// Static per closed type T, so each subclass keeps its own slot.
	/// </summary>
	public static T instance;

	protected bool initialized;

	public abstract IEnumerator Initialize();

	public virtual void Awake()
	{
		if(instance == null)
		{
			instance = GetComponent<T>();
		}
	}

	public virtual IEnumerator Start()
	{
		initialized = false;

		// Polls once per frame; without BuildSettings, Initialize never runs.
		while(BuildSettings.instance == null)
		{
			yield return null;
		}

		yield return StartCoroutine(Initialize());

		initialized = true;
	}

	public virtual bool Initialized()
	{
		return initialized;
	}

	public IEnumerator WaitForAction(float waitTime, System.Action action)
	{
		yield return new WaitForSeconds(waitTime);

		if(action != null)
		{
			action();
		}
	}

	protected void _SetActive(GameObject gameObject, bool setActive)
	{
		// Null objects are skipped; SetActive runs only on a real change of state.
		if(gameObject != null)
		{
			if(setActive == true)
			{
				if(!gameObject.activeSelf)
				{
					gameObject.SetActive(true);
				}
			}
			else
			{
				if(gameObject.activeSelf)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}
}
