// Stand-in for UnityEngine.Coroutine and the yield instructions. A coroutine runs to its first
// yield at once; later steps run in the frame's coroutine pass, never in the frame it yielded.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object wait;
        int frame;
        double until;
        Coroutine waiter;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Player.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal void Stop()
        {
            done = true;
            Player.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (owner == null) { Stop(); return false; }
            if (frame >= Time.frameCount) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.t >= until;
                case Coroutine c: return c.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (done) return;
            if (!more)
            {
                Stop();
                if (waiter != null && !waiter.done && waiter.wait == this) waiter.Step();
                return;
            }
            wait = routine.Current;
            frame = Time.frameCount;
            if (wait is WaitForSeconds w) until = Time.t + w.seconds;
            else if (wait is IEnumerator e) wait = Start(owner, e);
            if (wait is Coroutine sub) { if (sub.done) wait = null; else sub.waiter = this; }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Unity's CustomYieldInstruction implements IEnumerator; this one does not, so Coroutine.Step
    /// keeps it as the wait object and Ready polls keepWaiting each frame.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    // Scene loads and UnloadUnusedAssets; a coroutine yielding it waits until it is done.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
