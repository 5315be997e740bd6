/*
 * Runs a Unity coroutine through a wrapper that captures either a typed result or an exception.
 * SCoroutine starts InternalRoutine on the given MonoBehaviour and returns the wrapper at once.
 * Callers yield on its coroutine field and read Value after it finishes.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehaviorExt
{
    public static Coroutine<T> SCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
    {
        var coroutineWrapper = new Coroutine<T>();
        coroutineWrapper.coroutine = obj.StartCoroutine(coroutineWrapper.InternalRoutine(coroutine));
        return coroutineWrapper;
    }
}

public class Coroutine<T>
{
    public Coroutine()
    {
    }

    private T returnVal;
    private System.Exception e;

    public T Value
    {
        get
        {
            // An exception caught while stepping the inner routine is rethrown here, at the point
            // where the value is read.
            if ( e != null ) throw e;
            return returnVal;
        }
    }

    public Coroutine coroutine;

    public IEnumerator InternalRoutine(IEnumerator coroutine)
    {
        while (true)
        {
			bool toMoveNext = false;
			try{
				toMoveNext = coroutine.MoveNext();
			}catch(System.Exception excep){
				this.e = excep;
				break;
			}
			
            // If the routine ends without ever yielding a T, Value stays default(T).
            if (!toMoveNext) break;

            object yielded = coroutine.Current;
            // The first yielded object whose exact runtime type is T becomes the result and ends
            // the wrapper. Subclasses of T are passed on to Unity like any other yield.
            if (yielded != null && yielded.GetType() == typeof(T))
            {
                returnVal = (T)yielded;
                yield break;
            }
            else
            {
                yield return coroutine.Current;
            }
        }
    }
}
