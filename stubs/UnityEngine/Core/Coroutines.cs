// Stand-in for the Unity engine (UnityEngine.Coroutine and the yield instructions): a coroutine runs to its first
// yield at once, then resumes in the frame loop: null → next frame, WaitForSeconds → after that much game time,
// WaitForFixedUpdate → after the next FixedUpdate step, a nested IEnumerator → run to its end, AsyncOperation or
// Coroutine → once it is done. InvokeRepeating calls are kept here too.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        internal static readonly List<Invoker> invokes = new List<Invoker>();
        internal static int fixedSteps;

        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private bool done, waitFixed;
        private int yieldFrame, yieldFixedStep;
        private double resumeAt;
        private AsyncOperation operation;
        private Coroutine other;

        private Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal sealed class Invoker
        {
            internal MonoBehaviour owner;
            internal MethodInfo method;
            internal double next;
            internal float rate;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            c.Advance();
            if (!c.done) running.Add(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in running)
                if (c.owner == (object)owner) c.done = true;
        }

        internal static void Clear()
        {
            running.Clear();
            invokes.Clear();
            fixedSteps = 0;
        }

        // After each FixedUpdate step.
        internal static void ResumeFixed()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.waitFixed && c.yieldFixedStep < fixedSteps) c.Advance();
            running.RemoveAll(c => c.done);
        }

        // After Update: the other waits, then InvokeRepeating.
        internal static void ResumeFrame()
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && !c.waitFixed && c.yieldFrame < Time.frameCount && c.Ready()) c.Advance();
            running.RemoveAll(c => c.done);

            foreach (Invoker i in invokes.ToArray())
            {
                if (i.owner == null) { invokes.Remove(i); continue; }
                if (Time.timeD < i.next) continue;
                i.next += i.rate;
                Messages.Call(i.owner, i.method);
            }
        }

        private bool Ready() =>
            operation != null ? operation.isDone : other != null ? other.done : Time.timeD >= resumeAt;

        private void Advance()
        {
            while (!done)
            {
                if (owner == null) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (System.Exception e)
                {
                    // The exception goes through Debug.Log rather than being reported as an error,
                    // as Unity does; in both, the coroutine ends here.
                    Debug.Log("[Engine] Exception in a coroutine of " + owner.GetType().Name + ": " + e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                yieldFrame = Time.frameCount;
                yieldFixedStep = fixedSteps;
                waitFixed = current is WaitForFixedUpdate;
                resumeAt = current is WaitForSeconds w ? Time.nowD + w.seconds : 0;
                operation = current as AsyncOperation;
                other = current as Coroutine;
                return;
            }
        }
    }
}
