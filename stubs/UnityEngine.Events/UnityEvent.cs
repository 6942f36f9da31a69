// Stand-ins for UnityEngine.Events.UnityAction and UnityEvent: listener lists invoked in the order
// the listeners were added. As in Unity, listeners added at run time are not copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        List<Delegate> _calls;

        List<Delegate> Calls { get { return _calls ?? (_calls = new List<Delegate>()); } }

        internal void AddCall(Delegate call) { Calls.Add(call); }

        internal void RemoveCall(Delegate call) { Calls.Remove(call); }

        public void RemoveAllListeners() { Calls.Clear(); }

        internal Delegate[] CurrentCalls() { return Calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void Invoke()
        {
            foreach (Delegate call in CurrentCalls()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in CurrentCalls()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
