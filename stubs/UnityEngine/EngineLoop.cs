// Stand-in for the Unity engine's player loop: one RunFrame call runs one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> sceneObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly MainThreadScheduler scheduler = new MainThreadScheduler();
        static readonly MainThreadContext context = new MainThreadContext();

        /// <summary>Fired each frame after coroutines and LateUpdate, before the deferred destroys (the tween stand-in runs here).</summary>
        public static event Action TweenUpdate;
        /// <summary>Fired last in each frame.</summary>
        public static event Action FrameEnd;

        /// <summary>The active scene's root objects, in the order they came in.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return sceneObjects.Where(go => !go.destroyed && go.transform.parent == null).ToList(); } }

        /// <summary>Runs one frame of the given length: Time, queued tasks, Start, Update, coroutines,
        /// LateUpdate, TweenUpdate, deferred destroys, FrameEnd; then the frame's input is over. Inside it TaskScheduler.Current is the loop's scheduler
        /// and SynchronizationContext.Current Unity's context of the loop.</summary>
        public static void RunFrame(float seconds)
        {
            RunOnLoop(() =>
            {
                Time.Advance(seconds);
                scheduler.RunQueued();
                behaviours.RemoveAll(b => b.destroyed);
                MonoBehaviour[] list = behaviours.ToArray();
                foreach (MonoBehaviour mb in list)
                    if (!mb.started && Runs(mb)) { mb.started = true; Messages.Send(mb, "Start"); }
                foreach (MonoBehaviour mb in list)
                    if (mb.started && Runs(mb)) Messages.Send(mb, "Update");
                StepCoroutines();
                foreach (MonoBehaviour mb in list)
                    if (mb.started && Runs(mb)) Messages.Send(mb, "LateUpdate");
                TweenUpdate?.Invoke();
                RunDestroys();
                FrameEnd?.Invoke();
                Input.EndFrame();
            });
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.isEnabled && mb.gameObjectRef.activeInHierarchy; }

        static void RunOnLoop(Action body)
        {
            scheduler.loopThread = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext outer = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            Task frame = new Task(body);
            try { frame.RunSynchronously(scheduler); }
            finally { SynchronizationContext.SetSynchronizationContext(outer); }
            if (frame.IsFaulted) ExceptionDispatchInfo.Capture(frame.Exception.InnerException).Throw();
        }

        /// <summary>Runs the host's input (a tap, typed text) on the loop, as the EventSystem does within a frame; an exception is logged.</summary>
        public static void RunInput(Action input)
        {
            RunOnLoop(() => { try { input(); } catch (Exception ex) { Debug.LogException(ex); } });
        }

        /// <summary>A tap on an object with a collider, as a device gives it within one frame: the press, then the release.</summary>
        public static void SendMouseTap(GameObject go)
        {
            SendMouseDown(go);
            SendMouseUp(go);
        }

        /// <summary>A press on an object with a collider: for the next frame the mouse goes down at the object's place on screen, and its running behaviours get OnMouseDown.</summary>
        public static void SendMouseDown(GameObject go)
        {
            Input.Press(Camera.main.WorldToScreenPoint(go.transform.position));
            SendMouse(go, "OnMouseDown");
        }

        /// <summary>The release of a press: for the next frame the mouse goes up, and the object's running behaviours get OnMouseUp.</summary>
        public static void SendMouseUp(GameObject go)
        {
            Input.Release();
            SendMouse(go, "OnMouseUp");
        }

        static void SendMouse(GameObject go, string message)
        {
            RunInput(() =>
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    if (Runs(mb)) Messages.Send(mb, message);
            });
        }

        /// <summary>A key (the Android back key is Escape) that is down for the next frame.</summary>
        public static void SendKeyDown(KeyCode key) { Input.PressKey(key); }

        public static void SendApplicationFocus(bool hasFocus)
        {
            RunOnLoop(() =>
            {
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (Runs(mb)) Messages.Send(mb, "OnApplicationFocus", hasFocus);
            });
        }

        /// <summary>For tests: destroys every object, drops coroutines, queued tasks and the Resources cache, and sets Time back to 0.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in sceneObjects.ToArray())
                if (go.transform.parent == null) DestroyNow(go);
            Resources.ClearCache();
            sceneObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            scheduler.Clear();
            Time.Reset();
        }

        /// <summary>Raised by Reset, so that stand-ins of outside SDKs drop what the previous game registered with them.</summary>
        internal static event Action Resetting;

        internal static void Register(GameObject go) { sceneObjects.Add(go); }
        internal static GameObject[] SceneObjects() { return sceneObjects.ToArray(); }
        internal static void AddBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner) c.Stop();
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObjectRef.activeInHierarchy) { c.Stop(); continue; }
                if (c.Ready()) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void ScheduleDestroy(Object obj) { pendingDestroys.Add(obj); }

        static void RunDestroys()
        {
            for (int round = 0; round < 100 && pendingDestroys.Count > 0; round++)
            {
                Object[] due = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (Object o in due) DestroyNow(o);
            }
        }

        /// <summary>OnDisable for what was enabled, OnDestroy for what had woken, then the object (and its children) compare null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Messages.HierarchyActiveChanged(go, false);
                if (go.destroyed) return;
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true).Reverse())
                    DestroyTree(t.gameObject);
                Transform tr = go.transformComponent;
                if (tr.parentRef != null) { tr.parentRef.children.Remove(tr); tr.parentRef = null; }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.gameObjectRef?.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) DestroyBehaviour(mb);
                c.destroyed = true;
            }
            go.destroyed = true;
            sceneObjects.Remove(go);
        }

        static void DestroyBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            StopCoroutines(mb);
            Messages.Disable(mb);
            if (mb.awoken) Messages.Send(mb, "OnDestroy");
            mb.destroyed = true;
        }

        /// <summary>Unity's SynchronizationContext on the loop: a callback posted to it from another thread (a BackgroundWorker's
        /// completion) runs on the loop in the next frame, and its exception is logged.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
                new Task(() => { try { callback(state); } catch (Exception ex) { Debug.LogException(ex); } }).Start(scheduler);
            }
            public override SynchronizationContext CreateCopy() { return this; }
        }

        /// <summary>The loop's TaskScheduler: tasks queued to it (e.g. a ContinueWith called inside a frame) run on the loop in the next frame.</summary>
        sealed class MainThreadScheduler : TaskScheduler
        {
            readonly List<Task> queue = new List<Task>();
            internal int loopThread;

            protected override void QueueTask(Task task) { lock (queue) queue.Add(task); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return Thread.CurrentThread.ManagedThreadId == loopThread && TryExecuteTask(task);
            }
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

            internal void RunQueued()
            {
                Task[] tasks;
                lock (queue) { tasks = queue.ToArray(); queue.Clear(); }
                foreach (Task t in tasks) TryExecuteTask(t);
            }
            internal void Clear() { lock (queue) queue.Clear(); }
        }
    }
}
