/*
 * Starts a coroutine that waits CoroutineDuration seconds and then raises OnCoroutineEnded.
 * Callers keep the returned Coroutine so they can cancel it early with BreakCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class CoroutineManager : MonoBehaviour
{
    [HideInInspector]
    public int CoroutineDuration;
    public event EventHandler<EventArgs> OnCoroutineEnded=delegate { };

	public Coroutine CreateCoroutine ()
	{
        return StartCoroutine(VuvuCoro());
	}

    public void BreakCoroutine (Coroutine Coroutine)
    {
        if (Coroutine != null)
        {
            StopCoroutine(Coroutine);
        }
    }

    IEnumerator VuvuCoro ()
	{
		// The duration is read when the wait begins, so changing it later does not affect a timer
		// that is already running.
		yield return new WaitForSeconds(CoroutineDuration);
        OnCoroutineEnded(this, new EventArgs());
	}

}
