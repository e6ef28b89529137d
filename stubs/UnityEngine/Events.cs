// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): runtime listeners only, written from the documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    // Listeners run in the order added; one added during Invoke takes effect from the next Invoke.
    // A copied component (Instantiate copies ICloneable fields) gets its own event holding the same listeners.
    public class UnityEvent : ICloneable
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { if (call != null) calls.Add(call); }
        public void Invoke() { foreach (var c in calls.ToArray()) c(); }
        object ICloneable.Clone() { var c = (UnityEvent)MemberwiseClone(); c.calls = new List<UnityAction>(calls); return c; }
    }
}
