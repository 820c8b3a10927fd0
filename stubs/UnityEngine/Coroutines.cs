// Stand-in for Unity's engine API: coroutines (Coroutine, YieldInstruction, WaitForSeconds(Realtime), WaitForEndOfFrame,
// WaitUntil/While, CustomYieldInstruction, AsyncOperation) and Invoke/InvokeRepeating, run by the stand-in player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float waitUntil;
        internal bool done;
        internal int resumeFrame;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < waitUntil) return true;
                waitUntil = -1f;
                return false;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Nothing here waits for a physics step: a yielded WaitForFixedUpdate just resumes in the next
    /// frame's coroutine pass, like a yielded null, whereas Unity resumes it after FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone { get { return done; } }
        public float progress { get; internal set; }
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            if (done) return;
            progress = 1f;
            done = true;
            var c = completed;
            if (c != null) c(this);
        }
    }

    // Runs every coroutine on the stand-in player loop.
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, methodName = name, root = routine };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in running.ToArray())
                if (ReferenceEquals(co.owner, owner) && (co.root == routine || co.stack.Contains(routine))) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null) Finish(routine);
        }

        internal static void StopByName(MonoBehaviour owner, string name)
        {
            foreach (var co in running.ToArray())
                if (ReferenceEquals(co.owner, owner) && co.methodName == name) Finish(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in running.ToArray())
                if (ReferenceEquals(co.owner, owner)) Finish(co);
        }

        internal static void Clear()
        {
            foreach (var co in running.ToArray()) co.done = true;
            running.Clear();
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        internal static void RunFrame()
        {
            foreach (var co in running.ToArray())
            {
                if (co.done || co.resumeFrame > Time.frameCount) continue;
                if (co.waitingOn is WaitForEndOfFrame) continue;
                if (IsWaiting(co)) continue;
                Advance(co);
            }
        }

        internal static void RunEndOfFrame()
        {
            foreach (var co in running.ToArray())
            {
                if (co.done || !(co.waitingOn is WaitForEndOfFrame)) continue;
                Advance(co);
            }
        }

        static bool IsWaiting(Coroutine co)
        {
            var w = co.waitingOn;
            if (w == null) return false;
            if (w is WaitForSeconds) return Time.time < co.waitUntil;
            var inner = w as Coroutine;
            if (inner != null) return !inner.done;
            var op = w as AsyncOperation;
            if (op != null) return !op.isDone;
            var custom = w as CustomYieldInstruction;
            if (custom != null) return custom.keepWaiting;
            return false;
        }

        // Runs the coroutine until its next yield that has to wait.
        static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (!co.done)
            {
                if (!co.owner || (co.owner.gameObject != null && !co.owner.gameObject.activeInHierarchy))
                {
                    Finish(co);
                    return;
                }
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                var custom = y as CustomYieldInstruction;
                if (custom != null)
                {
                    if (!custom.keepWaiting) continue;
                    Wait(co, y);
                    return;
                }
                var nested = y as IEnumerator;
                if (nested != null)
                {
                    co.stack.Push(nested);
                    continue;
                }
                var inner = y as Coroutine;
                if (inner != null && inner.done) continue;
                var op = y as AsyncOperation;
                if (op != null && op.isDone) continue;
                var wfs = y as WaitForSeconds;
                if (wfs != null) co.waitUntil = Time.time + wfs.seconds;
                Wait(co, y);
                return;
            }
        }

        static void Wait(Coroutine co, object y)
        {
            co.waitingOn = y;
            co.resumeFrame = y is WaitForEndOfFrame ? Time.frameCount : Time.frameCount + 1;
        }
    }

    // Invoke / InvokeRepeating on scaled virtual time.
    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour target;
            public string method;
            public float due;
            public float repeat;
        }

        static readonly List<Entry> entries = new List<Entry>();

        internal static void Add(MonoBehaviour target, string method, float delay, float repeat)
        {
            entries.Add(new Entry { target = target, method = method, due = Time.time + Math.Max(0f, delay), repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour target, string method)
        {
            entries.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return entries.Any(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
        }

        internal static void Clear() { entries.Clear(); }

        internal static void Run()
        {
            foreach (var e in entries.OrderBy(x => x.due).ToArray())
            {
                if (!entries.Contains(e) || e.due > Time.time) continue;
                if (!e.target)
                {
                    entries.Remove(e);
                    continue;
                }
                if (e.repeat > 0f) e.due += e.repeat;
                else entries.Remove(e);
                if (e.target.gameObject.activeInHierarchy || e.repeat <= 0f) Engine.InvokeMethod(e.target, e.method, null);
            }
        }
    }
}
