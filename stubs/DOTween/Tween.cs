// Stand-in for DOTween (DG.Tweening.Tween/Tweener/Sequence): only what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;

        internal float delay, elapsedDelay, duration, fullPosition, overshoot = 1.70158f;
        internal int loops = 1, createdFrame;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool autoKill = true, active = true, playing = true, locked, startupDone, playedOnce, isComplete;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal abstract void Startup();
        internal abstract void Apply(float from, float to, bool withCallbacks);

        internal void Update(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            Goto(fullPosition + dt, true);
            if (isComplete && autoKill) DoKill(false);
        }

        // Moves to a position (loops included, delay excluded). withCallbacks false is DOTween's Goto mode: a
        // Sequence's own callbacks and OnStart are skipped; OnUpdate and OnComplete still fire.
        internal void Goto(float to, bool withCallbacks)
        {
            if (!active) return;
            if (target is UnityEngine.Object o && o == null)
            {
                active = false;
                return;
            }
            if (to < 0f) to = 0f;
            if (to > FullDuration) to = FullDuration;
            if (!startupDone)
            {
                startupDone = locked = true;
                Startup();
            }
            else if (to == fullPosition) return;
            if (!playedOnce && withCallbacks)
            {
                playedOnce = true;
                DOTween.Fire(onStart);
                if (!active) return;
            }
            float from = fullPosition;
            bool wasComplete = isComplete;
            fullPosition = to;
            isComplete = to >= FullDuration;
            Apply(from, to, withCallbacks);
            if (!active) return;
            DOTween.Fire(onUpdate);
            if (isComplete && !wasComplete) DOTween.Fire(onComplete);
        }

        internal bool DoComplete(bool withCallbacks)
        {
            if (!active || loops < 0 || isComplete) return false;
            Goto(FullDuration, withCallbacks);
            if (autoKill) DoKill(false);
            return true;
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (complete)
            {
                DoComplete(false);
                if (!active) return;
            }
            active = false;
            (this as Sequence)?.KillNested();
        }

        // Position inside the current loop; the exact end of a loop counts as that loop's end.
        internal float LoopPosition(float full, out int loop)
        {
            loop = 0;
            if (duration <= 0f) return 0f;
            if (loops > 0 && full >= FullDuration)
            {
                loop = loops - 1;
                return duration;
            }
            loop = (int)(full / duration);
            float pos = full - loop * duration;
            if (pos <= 0f && loop > 0)
            {
                loop--;
                pos = duration;
            }
            return Math.Min(Math.Max(pos, 0f), duration);
        }

        // Eased 0..1 progress of the current loop, a Yoyo loop running backwards.
        internal float Progress(int loop, float pos)
        {
            float t = duration > 0f ? pos / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1f - t;
            return curve != null ? curve.Evaluate(t) : EaseManager.Evaluate(ease, t, overshoot);
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void SetFrom();
    }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T startValue, endValue;
        bool isFrom;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (!isFrom) startValue = getter();
        }

        internal override void SetFrom()
        {
            isFrom = true;
            startValue = endValue;
            endValue = getter();
            setter(startValue);
        }

        internal override void Apply(float from, float to, bool withCallbacks)
        {
            int loop;
            float pos = LoopPosition(to, out loop);
            float t = Progress(loop, pos);
            setter(t == 1f ? endValue : t == 0f ? startValue : lerp(startValue, endValue, t));
        }
    }

    public sealed class Sequence : Tween
    {
        struct Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
        }

        List<Item> items = new List<Item>();
        bool fresh;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            if (locked || t == null || !t.active || t.parent != null || t == this) return this;
            atPosition += t.delay;
            t.parent = this;
            t.locked = true;
            t.autoKill = false;
            t.delay = t.elapsedDelay = 0f;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { at = atPosition, tween = t });
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            if (!locked) duration += interval;
            return this;
        }

        public Sequence PrependInterval(float interval)
        {
            if (locked) return this;
            for (int i = 0; i < items.Count; i++)
            {
                Item it = items[i];
                it.at += interval;
                items[i] = it;
            }
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            if (locked || callback == null) return this;
            items.Add(new Item { at = atPosition, callback = callback });
            duration = Math.Max(duration, atPosition);
            return this;
        }

        internal override void Startup()
        {
            items = items.OrderBy(i => i.at).ToList();
            fresh = true;
        }

        internal override void Apply(float from, float to, bool withCallbacks)
        {
            int fromLoop, toLoop;
            float fromPos = LoopPosition(from, out fromLoop), toPos = LoopPosition(to, out toLoop);
            if (toLoop == fromLoop)
            {
                Run(Timeline(fromLoop, fromPos), Timeline(toLoop, toPos), withCallbacks);
                return;
            }
            Run(Timeline(fromLoop, fromPos), Timeline(fromLoop, duration), withCallbacks);
            for (int loop = fromLoop + 1; loop <= toLoop && active; loop++)
            {
                if (loopType == LoopType.Restart)
                {
                    for (int i = items.Count - 1; i >= 0; i--) items[i].tween?.Goto(0f, false);
                    fresh = true;
                }
                Run(Timeline(loop, 0f), Timeline(loop, loop == toLoop ? toPos : duration), withCallbacks);
            }
        }

        float Timeline(int loop, float pos)
        {
            if (curve == null && ease == Ease.Linear) return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - pos : pos;
            return duration * Progress(loop, pos);
        }

        // Runs the nested tweens and callbacks from one timeline position to another, in timeline order.
        void Run(float from, float to, bool withCallbacks)
        {
            bool first = fresh;
            fresh = false;
            if (to >= from)
            {
                for (int i = 0; i < items.Count && active; i++)
                {
                    Item it = items[i];
                    if (it.tween != null)
                    {
                        float end = it.at + it.tween.FullDuration;
                        if (it.at <= to && end >= from) it.tween.Goto(to >= end ? it.tween.FullDuration : to - it.at, withCallbacks);
                    }
                    else if ((it.at > from || first && it.at == from) && it.at <= to && withCallbacks) DOTween.Fire(it.callback);
                }
            }
            else
            {
                for (int i = items.Count - 1; i >= 0 && active; i--)
                {
                    Item it = items[i];
                    if (it.tween != null)
                    {
                        if (it.at <= from && it.at + it.tween.FullDuration >= to) it.tween.Goto(to <= it.at ? 0f : to - it.at, withCallbacks);
                    }
                    else if (it.at < from && it.at >= to && withCallbacks) DOTween.Fire(it.callback);
                }
            }
        }

        internal void KillNested()
        {
            foreach (Item it in items) it.tween?.DoKill(false);
        }
    }

    static class EaseManager
    {
        const float HalfPi = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2);

        internal static float Evaluate(Ease ease, float t, float s)
        {
            switch (ease)
            {
                case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InOutCubic:
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * t;
                    t -= 2f;
                    return 0.5f * (t * t * t + 2f);
                case Ease.OutQuart: t -= 1f; return 1f - t * t * t * t;
                case Ease.OutQuint: t -= 1f; return t * t * t * t * t + 1f;
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.InOutExpo:
                    if (t == 0f || t == 1f) return t;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (float)Math.Pow(2, 10 * (t - 1));
                    return 0.5f * (2f - (float)Math.Pow(2, -10 * (t - 1)));
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.InOutBack:
                    s *= 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * (t * t * ((s + 1f) * t - s));
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                case Ease.OutElastic:
                    if (t == 0f || t == 1f) return t;
                    const float period = 0.3f;
                    float amplitude = s, shift;
                    if (amplitude < 1f)
                    {
                        amplitude = 1f;
                        shift = period / 4f;
                    }
                    else shift = period / TwoPi * (float)Math.Asin(1f / amplitude);
                    return amplitude * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - shift) * TwoPi / period) + 1f;
                default: return t;
            }
        }
    }
}
