// Stand-in for Unity's MonoBehaviour (coroutines, Invoke) and the yield instructions (WaitForSeconds,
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

    // A coroutine that yields one waits while keepWaiting is true (checked once a frame, after Update).
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool isDone;
    }

    // A running coroutine: a stack of enumerators (a yielded IEnumerator runs nested) and what its top waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int readyFrame;
        float readyTime;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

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
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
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

        internal bool Ready()
        {
            if (Time.frameCount < readyFrame) return false;          // nothing resumes in the frame it yielded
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

    internal sealed record Invocation(MonoBehaviour owner, MethodInfo method, float due);

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, running, started;    // running: Awake done, active and enabled (OnEnable sent)

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.routines.Add(c);
            c.Advance();
            return c;
        }

        // Invoke: after time seconds of scaled time, even if the behaviour is disabled or its object inactive; not once it is destroyed.
        public void Invoke(string methodName, float time)
        {
            var m = Host.Methods(GetType(), methodName).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Host.invokes.Add(new Invocation(this, m, Time.time + time));
        }
    }
}
