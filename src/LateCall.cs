/*
 * Runs a callback from a temporary GameObject once a polled condition turns true, then destroys
 * that object. Create builds the object and Call starts the wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LateCall : MonoBehaviour
{
    public delegate bool Condition();
    public void Call(Condition condition, Action onFinished)
    {
        // The object is destroyed after the callback runs. With a null condition the coroutine
        // exits at once, so neither step happens and the object remains.
        StartCoroutine(CallAfterConditionCor(condition, () =>
        {
            if (onFinished!= null)
            {
                onFinished();
            }

            Destroy(gameObject);
        }));
    }

    IEnumerator CallAfterConditionCor(Condition condition, Action OnFinished)
    {
        if (condition == null)
        {
            yield break;
        }

        // The condition is polled once per frame, starting with an immediate check.
        while (!condition())
        {
            yield return null;
        }
        if (OnFinished!= null)
        {
            OnFinished();
        }
    }

    public static LateCall Create()
    {
        var go = new GameObject("LateCall");
        return go.AddComponent<LateCall>();
    }
}
