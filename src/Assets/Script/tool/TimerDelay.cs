/*
 * Coroutine that waits the given scaled-time seconds and then calls the action; it does nothing
 * until passed to StartCoroutine.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class TimerDelay
{
    /**延时执行，配合StartCoroutine使用*/
    public static IEnumerator DelayToInvoke(UnityAction action, float delaySeconds)
    {
        yield return new WaitForSeconds(delaySeconds);
        action();
    }
}
