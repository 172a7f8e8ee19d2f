// Stand-in for UnityEngine.Coroutine (Unity engine, not available here): a running IEnumerator with nested routines, resumed by the frame loop (Player).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Condition,
        }

        internal static readonly List<Coroutine> Running = new List<Coroutine>();

        private readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal Wait Waiting;
        internal float ResumeAt;
        internal Func<bool> Condition;
        internal int YieldFrame;

        /// <summary>
        /// Unity's Coroutine exposes no public members; IsDone exists only in this stub.
        /// </summary>
        public bool IsDone { get; private set; }

        private Coroutine()
        {
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { Owner = owner, Routine = routine };
            c.mStack.Push(routine);
            Running.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            IsDone = true;
            Running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in Running.ToArray())
            {
                if (c.Owner == (object)owner)
                    c.Stop();
            }
        }

        /// <summary>Resumes the routine until it yields something to wait for, or ends.</summary>
        internal void Step()
        {
            Waiting = Wait.None;
            YieldFrame = Time.frameCount;
            while (!IsDone)
            {
                var top = mStack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (IsDone)
                    return;
                if (!moved)
                {
                    mStack.Pop();
                    if (mStack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                switch (current)
                {
                    case null:
                        Waiting = Wait.NextFrame;
                        return;
                    case WaitForSeconds w:
                        Waiting = Wait.Seconds;
                        ResumeAt = Time.time + w.Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        Waiting = Wait.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        Waiting = Wait.FixedUpdate;
                        return;
                    case Coroutine other:
                        Waiting = Wait.Condition;
                        Condition = () => other.IsDone;
                        return;
                    case AsyncOperation op:
                        Waiting = Wait.Condition;
                        Condition = () => op.isDone;
                        return;
                    case IEnumerator nested:
                        mStack.Push(nested);
                        continue;
                    default:
                        Waiting = Wait.NextFrame;
                        return;
                }
            }
        }

        /// <summary>Frame loop: resumes every routine waiting for one of the given kinds whose wait is over.</summary>
        internal static void Resume(Wait kind)
        {
            foreach (var c in Running.ToArray())
            {
                if (c.IsDone)
                    continue;
                var due = false;
                var later = Time.frameCount != c.YieldFrame;
                switch (c.Waiting)
                {
                    case Wait.NextFrame:
                        due = kind == Wait.NextFrame && later;
                        break;
                    case Wait.Seconds:
                        due = kind == Wait.NextFrame && later && Time.time >= c.ResumeAt;
                        break;
                    case Wait.Condition:
                        due = kind == Wait.NextFrame && later && c.Condition();
                        break;
                    case Wait.EndOfFrame:
                    case Wait.FixedUpdate:
                        due = kind == c.Waiting;
                        break;
                }
                if (due)
                    c.Step();
            }
        }
    }
}
