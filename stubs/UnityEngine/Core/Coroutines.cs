// Stand-in for Unity's coroutine types (Unity is not here): YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation and Coroutine. A Coroutine is a stack of
// IEnumerators (a yielded IEnumerator runs as a sub-coroutine) resumed by Engine.Step when its wait is over:
// null = next frame, WaitForSeconds on the frame clock, WaitForEndOfFrame after the frame's Updates,
// a Coroutine until it ends, any object with a bool isDone (WWW, AsyncOperation) until it is true.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Here any yielded object with a bool isDone member is waited on, while Unity waits only for
    /// its own asynchronous types and treats other yielded objects as a one-frame wait.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unlike Unity, every AsyncOperation reports done with progress 1 from the start, and
        /// allowSceneActivation is stored but never read.
        /// </summary>
        public bool isDone => true;

        public float progress => 1f;

        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        enum Wait { Frame, Seconds, EndOfFrame, Coroutine, IsDone }

        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        Wait wait;
        int frame;
        float until;
        Coroutine waitCoroutine;
        object waitObject;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
        }

        internal bool Ready(bool endOfFrame)
        {
            if (endOfFrame || wait == Wait.EndOfFrame)
            {
                return endOfFrame && wait == Wait.EndOfFrame;
            }
            switch (wait)
            {
                case Wait.Seconds:
                    return Time.frameCount >= frame && Time.time >= until;
                case Wait.Coroutine:
                    return waitCoroutine.done;
                case Wait.IsDone:
                    return Time.frameCount >= frame && IsDone(waitObject);
                default:
                    return Time.frameCount >= frame;
            }
        }

        // Runs the innermost routine until it yields something to wait on, or all of them end.
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.Report(e, "coroutine of " + owner.GetType().Name);
                    Stop();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                frame = Time.frameCount + 1;
                if (y == null)
                {
                    wait = Wait.Frame;
                }
                else if (y is WaitForSeconds ws)
                {
                    wait = Wait.Seconds;
                    until = Time.time + ws.seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    wait = Wait.EndOfFrame;
                }
                else if (y is Coroutine co)
                {
                    wait = Wait.Coroutine;
                    waitCoroutine = co;
                }
                else if (IsDoneMember(y.GetType()) != null)
                {
                    wait = Wait.IsDone;
                    waitObject = y;
                }
                else if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                else
                {
                    wait = Wait.Frame;
                }
                return;
            }
        }

        static readonly Dictionary<Type, MemberInfo> isDoneMembers = new Dictionary<Type, MemberInfo>();

        static MemberInfo IsDoneMember(Type t)
        {
            if (!isDoneMembers.TryGetValue(t, out MemberInfo m))
            {
                const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                PropertyInfo p = t.GetProperty("isDone", f);
                FieldInfo fi = t.GetField("isDone", f);
                m = p != null && p.PropertyType == typeof(bool) ? p : fi != null && fi.FieldType == typeof(bool) ? fi : null;
                isDoneMembers[t] = m;
            }
            return m;
        }

        static bool IsDone(object o)
        {
            MemberInfo m = IsDoneMember(o.GetType());
            try
            {
                return m is PropertyInfo p ? (bool)p.GetValue(o) : (bool)((FieldInfo)m).GetValue(o);
            }
            catch (Exception e)
            {
                Engine.Report(e, "isDone of " + o.GetType().Name);
                return true;
            }
        }
    }
}
