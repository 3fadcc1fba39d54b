// Stand-in for DOTween (DG.Tweening.ShortcutExtensions and the UI/Sprite modules): only the shortcuts the game calls.
using System;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            return DOTween.Add(new TweenerCore<T>(getter, setter, endValue, duration, lerp)).SetTarget(target);
        }

        internal static Tweener MakeFloat(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return DOTween.To(getter, setter, endValue, duration).SetTarget(target);
        }

        static Tweener MakeVector3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return MakeVector3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.localScale.x, x => { Vector3 v = target.localScale; v.x = x; target.localScale = v; }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.localScale.y, y => { Vector3 v = target.localScale; v.y = y; target.localScale = v; }, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return MakeVector3(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.position.y, y => { Vector3 v = target.position; v.y = y; target.position = v; }, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration,
                (a, b, t) => Snap(a + (b - a) * t, snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return MakeFloat(target, () => target.localPosition.x, x => { Vector3 v = target.localPosition; v.x = x; target.localPosition = v; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Make(target, () => target.localPosition.y, y => { Vector3 v = target.localPosition; v.y = y; target.localPosition = v; }, endValue, duration,
                (a, b, t) => snapping ? (float)Math.Round(a + (b - a) * t) : a + (b - a) * t);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.rotation, q => target.rotation = q, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, mode);
        }

        // Fast takes the shortest way to the end angles, FastBeyond360 runs through every degree, LocalAxisAdd turns by the
        // given angles about the object's own axes.
        static Tweener Rotate(Transform target, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion start = Quaternion.identity;
                return MakeVector3(target, () => { start = getter(); return Vector3.zero; }, v => setter(start * Quaternion.Euler(v)), endValue, duration);
            }
            if (mode == RotateMode.FastBeyond360)
                return MakeVector3(target, () => getter().eulerAngles, v => setter(Quaternion.Euler(v)), endValue, duration);
            return Make(target, () => getter().eulerAngles, v => setter(Quaternion.Euler(v)), endValue, duration,
                (a, b, t) => new Vector3(a.x + DeltaAngle(a.x, b.x) * t, a.y + DeltaAngle(a.y, b.y) * t, a.z + DeltaAngle(a.z, b.z) * t));
        }

        static float DeltaAngle(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        // A Sequence moving the object to the end position in numJumps parabolic hops of the given height.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            if (numJumps < 1) numJumps = 1;
            // Unlike DOTween, which joins separate X, Z and eased Y tweens that yoyo once per hop,
            // this is one linear tween whose height adds jumpPower·4·f·(1−f) within each hop. For
            // numJumps 2, t 0.25 gives f 0.5, so the object sits a full jumpPower above the
            // straight line. At t 0.5, f is 0, so it touches the line between the hops.
            Tweener jump = Make(target, () => target.position, v => target.position = v, endValue, duration, (a, b, t) =>
            {
                Vector3 v = a + (b - a) * t;
                float f = t * numJumps % 1f;
                v.y += jumpPower * 4f * f * (1f - f);
                return v;
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(jump).SetTarget(target);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.MakeFloat(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Min(Math.Max(endValue, 0f), 1f);
            return ShortcutExtensions.MakeFloat(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
        }

        // The game calls these on Transform too; a plain Transform's anchored position is its local position.
        public static Tweener DOAnchorPosX(this Transform target, float endValue, float duration)
        {
            return ShortcutExtensions.MakeFloat(target, () => AnchorPos(target).x, x => { Vector2 v = AnchorPos(target); v.x = x; SetAnchorPos(target, v); }, endValue, duration);
        }

        public static Tweener DOAnchorPosY(this Transform target, float endValue, float duration)
        {
            return ShortcutExtensions.MakeFloat(target, () => AnchorPos(target).y, y => { Vector2 v = AnchorPos(target); v.y = y; SetAnchorPos(target, v); }, endValue, duration);
        }

        static Vector2 AnchorPos(Transform target)
        {
            return target is RectTransform rt ? rt.anchoredPosition : (Vector2)target.localPosition;
        }

        static void SetAnchorPos(Transform target, Vector2 v)
        {
            if (target is RectTransform rt) rt.anchoredPosition = v;
            else target.localPosition = new Vector3(v.x, v.y, target.localPosition.z);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return DOTween.To(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration).SetTarget(target);
        }

        public static Tweener DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return ShortcutExtensions.MakeFloat(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v, endValue, duration);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.To(() => target.color, c => target.color = c, endValue, duration).SetTarget(target);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return ShortcutExtensions.MakeFloat(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }
    }
}
