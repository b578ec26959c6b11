// Stand-in helper for the Prime31 plug-ins: a hidden object that raises their native callbacks on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace Prime31
{
    internal class P31StandInRunner : MonoBehaviour
    {
        private static P31StandInRunner instance;

        internal static void NextFrame(Action callback)
        {
            if (instance == null)
            {
                GameObject holder = new GameObject("Prime31StandIn");
                holder.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(holder);
                instance = holder.AddComponent<P31StandInRunner>();
            }
            instance.StartCoroutine(Later(callback));
        }

        private static IEnumerator Later(Action callback)
        {
            yield return null;
            callback();
        }
    }
}
