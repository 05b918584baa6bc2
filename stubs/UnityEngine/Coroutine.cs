// Stand-in for the Unity engine: coroutines and the things they wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
        internal bool done;
        internal void Stop() { done = true; Engine.coroutines.Remove(this); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Waits while keepWaiting is true: a coroutine runs it as a nested enumerator.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    // Finishes in the frame loop: on the first frame after it starts on which ready (if set) answers true.
    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> ready;
        internal Action finish;
        bool isFinished;
        readonly int startFrame = Time.frameCount;
        internal AsyncOperation() { Engine.operations.Add(this); }
        public bool isDone { get { return isFinished; } }
        public float progress { get { return isFinished ? 1f : 0f; } }

        internal bool Poll()
        {
            if (isFinished || Time.frameCount <= startFrame || (ready != null && !ready())) return isFinished;
            isFinished = true;
            finish?.Invoke();
            return true;
        }
    }
}
