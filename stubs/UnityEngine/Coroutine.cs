// Stand-in for the engine's coroutine machinery (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    // An operation a coroutine waits on until isDone.
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true in this stub's base class, so yielding a bare AsyncOperation waits one
        /// frame; in Unity isDone follows the engine's real operation.
        /// </summary>
        public virtual bool isDone => true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;
        private double waitUntil;
        private int yieldFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // True when the current wait is over (never in the frame it began).
        internal bool Ready()
        {
            if (Time.frameCount <= yieldFrame)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.timeAsDouble >= waitUntil - 1e-5;
                case Coroutine c:
                    return c.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        // Runs the routine (and the routines it yields) up to the next wait.
        internal void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0)
                {
                    done = true;
                    return;
                }
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = y;
                yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    waitUntil = Time.timeAsDouble + w.seconds;
                }
                return;
            }
        }
    }
}
