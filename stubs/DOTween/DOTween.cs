// Stand-in for DOTween (DG.Tweening.DOTween and its enums/delegates): only what the game calls. Tweens run on EngineLoop.TweenUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Holds only the eases the game uses and starts at Linear, while DOTween's Ease starts with
    /// Unset and has many more members, so the numeric values of these names differ from DOTween's.
    /// </summary>
    public enum Ease { Linear, OutSine, OutQuad, InCubic, OutCubic, InOutCubic, OutQuart, OutQuint, InExpo, InOutExpo, InBack, OutBack, InOutBack, OutElastic }
    /// <summary>
    /// DOTween's Incremental loop type is absent here.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween's WorldAxisAdd mode is absent here.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }
    /// <summary>
    /// DOTween's Default and Verbose levels are absent here.
    /// </summary>
    public enum LogBehaviour { ErrorsOnly }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        sealed class Settings : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) { return this; }
        }

        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;
        static int lastFrame;

        /// <summary>
        /// All three arguments are ignored here, while DOTween applies the recycling, safe-mode and
        /// log settings it is given; SetCapacity above likewise changes nothing.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new Settings();
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration, Color.LerpUnclamped));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                n++;
                t.DoKill(complete);
            }
            return n;
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
                if (t.DoComplete(withCallbacks)) n++;
            return n;
        }

        public static int TogglePause(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (t.isComplete) continue;
                t.playing = !t.playing;
                n++;
            }
            return n;
        }

        static List<Tween> Matching(object targetOrId)
        {
            var found = new List<Tween>();
            if (targetOrId == null) return found;
            CheckReset();
            foreach (Tween t in tweens)
                if (t.active && t.parent == null && (ReferenceEquals(t.target, targetOrId) || Equals(t.id, targetOrId))) found.Add(t);
            return found;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.TweenUpdate += Update;
            }
            CheckReset();
            t.createdFrame = Time.frameCount;
            tweens.Add(t);
            return t;
        }

        // EngineLoop.Reset starts the clock again: tweens of the previous run are dropped.
        static void CheckReset()
        {
            if (Time.frameCount < lastFrame) tweens.Clear();
            lastFrame = Time.frameCount;
        }

        static void Update()
        {
            CheckReset();
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.parent != null || !t.playing || t.isComplete || t.createdFrame == Time.frameCount) continue;
                try
                {
                    t.Update(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    t.active = false;
                }
            }
            tweens.RemoveAll(t => !t.active || t.parent != null);
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
