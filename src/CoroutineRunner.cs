/*
 * Lets static code start and stop coroutines on one scene component, which Awake stores, so calls
 * made before that Awake find no runner. Only the latest countdown is remembered, so StopCountdown
 * stops just that one.
 */
using UnityEngine;
using System.Collections;

public class CoroutineRunner : MonoBehaviour
{
    static MonoBehaviour runner;
    static IEnumerator curCountdown;

    void Awake()
    {
        runner = this;
    }

    public static Coroutine StartCoroutineRunner(IEnumerator routine)
    {
        return runner.StartCoroutine(routine);
    }

    public static void StopAll()
    {
        runner.StopAllCoroutines();
    }

    public static void StartCountdown(IEnumerator routine)
    {
        curCountdown = routine;
        runner.StartCoroutine(curCountdown);
    }

    public static void StopCountdown()
    {
        if(curCountdown !=null)
            runner.StopCoroutine(curCountdown);
    }

}
