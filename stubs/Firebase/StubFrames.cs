// Stand-in helper for the outside-service stand-ins: runs an action on a later frame of the engine loop, as SDK callbacks arrive on a device.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    internal static class StubFrames
    {
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
        static bool hooked;

        /// <summary>Runs the action at the end of the first frame that starts after this call.</summary>
        public static void Later(Action action)
        {
            lock (pending)
            {
                if (!hooked)
                {
                    EngineLoop.FrameEnd += Run;
                    hooked = true;
                }
                pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
            }
        }

        static void Run()
        {
            var due = new List<Action>();
            lock (pending)
            {
                int now = Time.frameCount;
                // An entry from a frame later than now was queued before the loop was reset; it is dropped.
                pending.RemoveAll(p => p.Key > now);
                foreach (var p in pending) if (p.Key < now) due.Add(p.Value);
                pending.RemoveAll(p => p.Key < now);
            }
            // As on a device, a callback that throws is logged and the others still run.
            foreach (var action in due)
            {
                try { action(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static Task<T> Complete<T>(Func<T> result)
        {
            var source = new TaskCompletionSource<T>();
            Later(() =>
            {
                try { source.SetResult(result()); }
                catch (Exception e) { source.SetException(e); }
            });
            return source.Task;
        }
    }
}
