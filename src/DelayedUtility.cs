/*
 * Runs callbacks through coroutines on this singleton: DelayedFunc calls once after Dtime seconds,
 * and DelayedWhileFunc calls repeatedly. Both return the Coroutine, so a caller can stop it with
 * StopCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

public class DelayedUtility : UnityDoDesSingle<DelayedUtility>
{
    /// <summary>
    /// 延迟Dtime调用func
    /// </summary>
    /// <param name="func"></param>
    /// <param name="Dtime"></param>
    /// <returns></returns>
    public Coroutine DelayedFunc(System.Action func,float Dtime)
    {
        return StartCoroutine(delayed(func, Dtime));
    }

    /// <summary>
    /// 每Dtime 调用func
    /// </summary>
    /// <param name="func"></param>
    /// <param name="Dtime"></param>
    /// <returns></returns>
    public Coroutine DelayedWhileFunc(System.Action func, float Dtime)
    {
        return StartCoroutine(daleyedWhile(func, Dtime));
    }

    private IEnumerator delayed(System.Action func, float Dtime)
    {
        yield return new WaitForSeconds(Dtime);
        func?.Invoke();
    }
    /// <summary>
    /// Calls immediately, then again after every Dtime seconds, and never ends by itself.
    /// </summary>
    private IEnumerator daleyedWhile(System.Action aciont, float Dtime)
    {
        while (true)
        {
            aciont?.Invoke();
            yield return new WaitForSeconds(Dtime);
        }
       
    }
}
