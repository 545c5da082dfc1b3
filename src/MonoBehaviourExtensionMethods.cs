/*
 * Runs an iterator as a Unity coroutine through a wrapper that inspects each yielded item. The
 * first item of type T becomes the result and ends the run. An exception or a cancellation is
 * stored and rethrown when Value is read. Any other item is passed on to Unity unchanged.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MonoBehaviourExtensionMethods
{
    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour obj, IEnumerator coroutine)
    {
        Coroutine<T> c = new Coroutine<T>();
        // The Unity handle is stored so another wrapper can yield it and wait until this one
        // finishes.
        c.coroutine = obj.StartCoroutine(c.InternalRoutine(coroutine));
        return c;
    }   
}

public class Coroutine<T>
{
    public Coroutine coroutine;

    private bool _isCancelled = false;
    private T _value;
    private Exception _exception = null;

    public T Value
    {
        get
        {
            // If the iterator ends without yielding a T, this returns default(T).
            if (_exception != null)
                throw _exception;
            else
                return _value;
        }
    }

    public void Cancel()
    {
        _isCancelled = true;
    }

    public IEnumerator InternalRoutine(IEnumerator coroutine)
    {
        while (true)
        {
            // Cancellation is checked only before the next step, so any wait already yielded runs
            // to its end first.
            if (_isCancelled)
            {
                _exception = new CoroutineCancelledException();
                yield break;
            }

            try
            {
                if (!coroutine.MoveNext())
                    yield break;
            }
            catch (Exception e)
            {
                _exception = e;
                yield break;
            }

            var yielded = coroutine.Current;

            // A nested wrapper is awaited through its Unity handle, but its result is not copied
            // into this one.
            if (yielded is Coroutine<T>) yield return (yielded as Coroutine<T>).coroutine;
            else if (yielded != null && yielded is T)
            {
                _value = (T) yielded;
                yield break;
            }
            else yield return coroutine.Current;
        }
    }
}

public class CoroutineCancelledException : Exception
{
    public CoroutineCancelledException()
        : base("Coroutine was cancelled")
    {
    }
}
