using System;
using System.Collections;
using UnityEngine;

/*
 * A behaviour that lives on its own object for the whole game, so that plain classes can start
 * coroutines and delay work by frames.
 */
public class CoroutineHelper : MonoBehaviour
{
    private static CoroutineHelper mInstance;

    public static CoroutineHelper Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject obj = new GameObject("CoroutineHelper");
                DontDestroyOnLoad(obj);
                mInstance = obj.AddComponent<CoroutineHelper>();
            }
            return mInstance;
        }
    }

    public void DelayRunByFrame(int pFrameCount, Action pAction)
    {
        StartCoroutine(DelayRun(pFrameCount, pAction));
    }

    private IEnumerator DelayRun(int pFrameCount, Action pAction)
    {
        for (int i = 0; i < pFrameCount; i++)
        {
            yield return null;
        }
        pAction();
    }
}
