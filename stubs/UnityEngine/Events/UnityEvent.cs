// Stand-in for the game engine: UnityEvent with runtime listeners and (stand-in only) persistent listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Persistent listeners (what a scene wires): serialized so Instantiate rebinds targets to the copies.
        [SerializeField] private List<Delegate> m_PersistentCalls = new List<Delegate>();
        [NonSerialized] private List<Delegate> m_RuntimeCalls = new List<Delegate>();

        /// <summary>
        /// Persistent listeners here are plain delegates added at run time; in Unity,
        /// AddPersistentListener exists only in the editor's UnityEventTools, and persistent calls
        /// are stored as serialized target and method data.
        /// </summary>
        public void AddPersistentListener(UnityAction call)
        {
            AddPersistentCall(call);
        }

        protected void AddPersistentCall(Delegate call)
        {
            m_PersistentCalls.Add(call);
        }

        protected void AddCall(Delegate call)
        {
            m_RuntimeCalls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_RuntimeCalls.Remove(call);
        }

        // Persistent calls first, then runtime ones, on a snapshot (listeners may change while invoked).
        protected void InvokeAll(Action<Delegate> invoke)
        {
            List<Delegate> all = new List<Delegate>(m_PersistentCalls);
            all.AddRange(m_RuntimeCalls);
            foreach (Delegate call in all)
            {
                if (call is UnityAction)
                {
                    ((UnityAction)call)();
                }
                else if (call != null)
                {
                    invoke(call);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            InvokeAll(null);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddPersistentListener(UnityAction<T0> call)
        {
            AddPersistentCall(call);
        }

        public void Invoke(T0 arg0)
        {
            InvokeAll(call => ((UnityAction<T0>)call)(arg0));
        }
    }
}
