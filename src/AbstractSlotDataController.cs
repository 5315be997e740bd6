/*
 * Gives slot data controllers a shared startup. Awake stores the first T component as the static
 * instance. The Start coroutine waits until BuildSettings and StageSlotDataController have
 * instances, creates an empty dictionary if none is set, and adds ReelStripService and
 * BonusGameService to this object if they are missing. It then runs the subclass's Initialize for
 * the current stage. InitializeData runs a coroutine that produces a dictionary and stores it as
 * data. Initialized returns true only after Initialize has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Abstract class that all the SlotDataControllers
// should inherit from
public abstract class AbstractSlotDataController<T,K,V> : MonoBehaviour, LoadingInitializer where T : MonoBehaviour
{
    public static T instance;

    // data is the M of the MVC pattern.
    // Every data class should follow a map pattern
    // for retrieving the data.
    protected Dictionary<K, V> data;

	protected bool initialized = false;

    #region Init methods
	public void Awake () {
		// Only the first component to wake takes the static slot; later ones leave it unchanged.
		if (instance == null)
        {
			instance = GetComponent<T>();
		}
    }

    public virtual IEnumerator Start ()
    {
        initialized = false;

        while(BuildSettings.instance == null)
        {
            yield return null;
        }

        while (StageSlotDataController.instance == null)
        {
            yield return null;
        }

        if (data == null)
        {
            data = new Dictionary<K, V>();
        }

        if(!GetComponent<ReelStripService>())
        {
            gameObject.AddComponent<ReelStripService>();
        }

        if(!GetComponent<BonusGameService>())
        {
            gameObject.AddComponent<BonusGameService>();
        }
		

		// Initialize needs StageSlotDataController.instance.stageNumber, so this call must stay
		// after the wait loop above.
		yield return StartCoroutine(this.Initialize(StageSlotDataController.instance.stageNumber));

		initialized = true;
    }

	public bool Initialized()
	{
		return initialized;
	}
	#endregion

	public abstract IEnumerator Initialize(int stageNumber);

	#region Protected Methods
	protected virtual IEnumerator InitializeData(IEnumerator runCoroutine)
    {
        Coroutine<Dictionary<K, V>> routine = this.SCoroutine<Dictionary<K, V>>(runCoroutine);
        yield return routine.coroutine;
        // If reading the result throws, only the message is logged and data keeps its earlier
        // dictionary.
        try
        {
            this.data = routine.Value;
        }
        catch (Exception e)
        {
            LogManager.E(this, e.Message);
        }
	}
	#endregion

	#region Property implementation
	public Dictionary<K,V> Data
    {
        get
        {
            return data;
        }
        set
        {
            data = value;
        }
    }
    #endregion
}
