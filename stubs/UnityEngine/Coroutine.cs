// Stand-in for UnityEngine.Coroutine (Unity engine): a running coroutine with its stack of nested enumerators and what it waits on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        private const int Null = 0, Seconds = 1, Realtime = 2, Fixed = 3, EndOfFrame = 4;

        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int kind;
        private int mark;
        private double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>Runs the coroutine to its next yield; a yielded enumerator runs nested at once.</summary>
        internal void Step()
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
                    Engine.Report(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                Wait(yielded);
                return;
            }
        }

        private void Wait(object yielded)
        {
            mark = Engine.FrameCount;
            switch (yielded)
            {
                case WaitForSeconds w:
                    kind = Seconds;
                    resumeAt = Engine.GameTime + w.seconds;
                    break;
                case WaitForSecondsRealtime r:
                    kind = Realtime;
                    resumeAt = Engine.RealTime + r.seconds;
                    break;
                case WaitForFixedUpdate _:
                    kind = Fixed;
                    mark = Engine.FixedSteps;
                    break;
                case WaitForEndOfFrame _:
                    kind = EndOfFrame;
                    if (Engine.InEndOfFrame) mark++;
                    break;
                // Any other yielded value, including a Coroutine returned by StartCoroutine,
                // resumes after one frame here, unlike Unity, which holds the caller until that
                // coroutine ends.
                default:
                    kind = Null;
                    break;
            }
        }

        /// <summary>Phase 0: after a fixed step; 1: after Update; 2: end of frame.</summary>
        internal bool Ready(int phase)
        {
            switch (kind)
            {
                case Fixed: return phase == 0 && mark < Engine.FixedSteps;
                case EndOfFrame: return phase == 2 && mark <= Engine.FrameCount;
                case Seconds: return phase == 1 && mark < Engine.FrameCount && Engine.GameTime >= resumeAt - 1e-6;
                case Realtime: return phase == 1 && mark < Engine.FrameCount && Engine.RealTime >= resumeAt - 1e-6;
                default: return phase == 1 && mark < Engine.FrameCount;
            }
        }
    }
}
