// Stand-in for Unity's events (UnityEngine.Events): persistent and runtime listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnitySerializedEvent
    {
        protected readonly List<Delegate> calls = new List<Delegate>();

        // A copy whose listeners on objects of an instantiated hierarchy point at their copies.
        internal UnitySerializedEvent CloneFor(Dictionary<object, object> map)
        {
            UnitySerializedEvent copy = (UnitySerializedEvent)Activator.CreateInstance(GetType());
            foreach (Delegate d in calls)
            {
                // Every listener in calls is copied, with its target swapped when the map holds
                // it; in Unity, Instantiate carries over only persistent listeners, and listeners
                // added with AddListener are not copied.
                copy.calls.Add(d.Target != null && map.TryGetValue(d.Target, out object t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : d);
            }
            return copy;
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        protected void Raise(params object[] args)
        {
            foreach (Delegate d in calls.ToArray())
            {
                if (d.Target is Object o && !o)
                {
                    continue;
                }
                d.DynamicInvoke(args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnitySerializedEvent
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void Invoke() { Raise(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnitySerializedEvent
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void Invoke(T0 arg0) { Raise(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnitySerializedEvent
    {
        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { calls.Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { Raise(arg0, arg1); }
    }
}
