// Stand-in for Unity's MonoBehaviour (coroutines, Invoke) and the yield instructions (WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, Coroutine, AsyncOperation): written from the documented behaviour. The frame loop that runs them is in CoreHost.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // A coroutine that yields one waits while keepWaiting is true (checked once a frame, after Update).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }             // nothing to rewind: the state is the derived class's
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;   // a scene load waits (at 0.9) while false
        internal void Complete() { isDone = true; progress = 1f; }
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what its top waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int readyFrame;
        internal float readyTime;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            this.owner = owner; this.routine = routine; this.method = method; stack.Push(routine);
        }

        // Runs until the next yield; remembers what it waits for.
        internal void Advance()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; Finished(); }
                    continue;                           // the enclosing enumerator goes on at once
                }
                var y = top.Current;
                if (y is IEnumerator nested && y is not CustomYieldInstruction) { stack.Push(nested); continue; }
                wait = y;
                readyFrame = Time.frameCount + 1;
                if (y is WaitForSeconds w) readyTime = Time.time + w.seconds;
                return;
            }
        }

        // Coroutines waiting for this one go on at once, in the same frame.
        void Finished()
        {
            foreach (var c in Host.routines.ToArray())
                if (c.wait == this && !c.done && !c.owner.destroyed) { c.wait = null; c.Advance(); }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount < readyFrame) return false;          // nothing resumes in the frame it yielded
            switch (wait)
            {
                case WaitForSeconds: return Time.time >= readyTime;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy:
                    try { return !cy.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); done = true; return false; }
                default: return true;                  // null, numbers, anything else: the next frame
            }
        }
    }

    internal sealed class Invocation
    {
        internal MonoBehaviour owner; internal MethodInfo method; internal float due, repeat; internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, running, started;    // running: Awake done, active and enabled (OnEnable sent)

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Host.Methods(GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == 0 && typeof(IEnumerator).IsAssignableFrom(x.ReturnType));
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Begin((IEnumerator)m.Invoke(this, null), methodName);
        }
        Coroutine Begin(IEnumerator routine, string method)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine, method);
            Host.routines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in Host.routines) if (c.owner == this && c.routine == routine) c.done = true; }
        public void StopCoroutine(string methodName) { foreach (var c in Host.routines) if (c.owner == this && c.method == methodName) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Host.routines) if (c.owner == this) c.done = true; }

        // Invoke: after time seconds of scaled time, even if the behaviour is disabled or its object inactive; stops when it is destroyed.
        public void Invoke(string methodName, float time) => Schedule(methodName, time, 0f);
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f) throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
            Schedule(methodName, time, repeatRate);
        }
        void Schedule(string methodName, float time, float repeat)
        {
            var m = Host.Methods(GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Host.invokes.Add(new Invocation { owner = this, method = m, due = Time.time + time, repeat = repeat });
        }
        public void CancelInvoke() { foreach (var i in Host.invokes) if (i.owner == this) i.done = true; }
        public void CancelInvoke(string methodName) { foreach (var i in Host.invokes) if (i.owner == this && i.method.Name == methodName) i.done = true; }
        public bool IsInvoking() => Host.invokes.Any(i => i.owner == this && !i.done);
        public bool IsInvoking(string methodName) => Host.invokes.Any(i => i.owner == this && !i.done && i.method.Name == methodName);
    }
}
