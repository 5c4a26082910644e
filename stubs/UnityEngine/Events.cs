// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvent(<T0>).
// Written from the calls in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Base of all events; Instantiate gives a clone's event field a new empty event.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>Runs each listener; one that throws is logged and the others still run.</summary>
        protected static void Run<TDelegate>(List<TDelegate> listeners, Action<TDelegate> call)
        {
            foreach (var listener in listeners.ToArray())
            {
                try
                {
                    call(listener);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>A zero-argument event.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            Run(listeners, l => l());
        }
    }

    /// <summary>A one-argument event (abstract in Unity, usable directly here).</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            Run(listeners, l => l(arg0));
        }
    }
}
