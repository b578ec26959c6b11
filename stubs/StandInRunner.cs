// Stand-in helper for the plug-ins' native callbacks (Prime31, MoPub, ironSource): a hidden object that runs them on later frames.
using System;
using System.Collections;
using UnityEngine;

internal class StandInRunner : MonoBehaviour
{
    private static StandInRunner instance;

    internal static void Run(IEnumerator routine)
    {
        if (instance == null)
        {
            GameObject holder = new GameObject("PluginStandIn");
            holder.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<StandInRunner>();
        }
        instance.StartCoroutine(routine);
    }

    internal static void NextFrame(Action callback)
    {
        Run(Later(callback));
    }

    private static IEnumerator Later(Action callback)
    {
        yield return null;
        callback();
    }
}
