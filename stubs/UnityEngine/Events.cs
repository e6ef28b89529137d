// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): runtime listeners only, written from the documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners run in the order added; one added or removed during Invoke takes effect from the next Invoke.
    // A copied component (Instantiate copies ICloneable fields) gets its own event holding the same listeners.
    public class UnityEvent : ICloneable
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        object ICloneable.Clone() { var c = (UnityEvent)MemberwiseClone(); c.calls = new List<UnityAction>(calls); return c; }
    }

    public class UnityEvent<T0> : ICloneable
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { if (call != null) calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) c(arg0); }
        object ICloneable.Clone() { var c = (UnityEvent<T0>)MemberwiseClone(); c.calls = new List<UnityAction<T0>>(calls); return c; }
    }
}
