// Stand-in of the Unity engine: coroutines and the yield instructions, resumed by EngineLoop each frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }



    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public AsyncOperation() { }
        internal AsyncOperation(bool done) { this.done = done; }
        public bool isDone { get { return done; } }
        /// <summary>
        /// Jumps from 0 straight to 1 here, while Unity reports the fractions in between and stops
        /// at 0.9 while a loaded scene waits to be activated.
        /// </summary>
        public float progress { get { return done ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        readonly Coroutine parent;
        object waitingOn;
        float resumeAt;
        int steppedFrame;
        bool steppedAtEndOfFrame;
        Coroutine child;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            this.owner = owner; this.routine = routine; this.parent = parent;
        }

        // Whether the wait of the last yield is over: WaitForEndOfFrame in the end-of-frame pass of the same
        // frame (unless it was yielded in that pass), the others in the Update pass of a later frame.
        internal bool Ready(bool endOfFramePass)
        {
            if (done) return false;
            if (waitingOn is WaitForEndOfFrame) return endOfFramePass && (Time.frameCount > steppedFrame || !steppedAtEndOfFrame);
            if (endOfFramePass || Time.frameCount <= steppedFrame) return false;
            switch (waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resumeAt;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y:
                    try { return !y.keepWaiting; }
                    catch (Exception e) { Debug.LogException(e); Stop(); return false; }
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step(bool atEndOfFrame = false)
        {
            if (done) return;
            steppedFrame = Time.frameCount;
            steppedAtEndOfFrame = atEndOfFrame;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); Stop(); return; }
            if (!more) { Finish(); return; }
            if (done) return;
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            else if (waitingOn is IEnumerator e && !(waitingOn is CustomYieldInstruction))
            {
                child = new Coroutine(owner, e, this);
                owner.coroutines.Add(child);
                waitingOn = child;
                child.Step();
            }
        }

        void Finish() { done = true; owner.coroutines.Remove(this); }

        internal void Stop()
        {
            Finish();
            if (child != null && !child.done) child.Stop();
        }
    }
}
