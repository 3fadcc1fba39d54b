// Stand-in for the Unity engine (UnityEngine.Coroutine and the yield instructions): only what the game calls.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>Base of the engine's asynchronous operations (web requests): a coroutine that yields one waits until isDone.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; }
    }

    /// <summary>A running coroutine.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object waitingFor;
        int waitFrame;
        double waitUntil;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Stop() { done = true; }

        /// <summary>Runs the coroutine up to its next yield.</summary>
        internal void Step()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                Stop();
                return;
            }
            if (done) return;
            if (!more) { done = true; return; }
            waitingFor = routine.Current;
            waitFrame = Time.frameCount;
            if (waitingFor is WaitForSeconds ws) waitUntil = Time.timeDouble + ws.seconds;
        }

        /// <summary>Whether the yielded value lets the coroutine go on now.</summary>
        internal bool Ready()
        {
            if (Time.frameCount <= waitFrame) return false;
            switch (waitingFor)
            {
                case WaitForSeconds _: return Time.timeDouble + 1e-5 >= waitUntil;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
            }
            return true;
        }
    }
}
