// DOTween stand-in: the chained settings (SetEase, SetLoops, From, OnComplete, ...), the controls
// (Play, Kill, Complete, IsPlaying, Duration) and the shortcuts on engine objects (DOScale, DOFade, ...).
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => SetLoops(t, loops, t.loopType);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.Locked) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.Locked) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            if (!t.Locked && !(t is Sequence)) t.isRelative = isRelative;
            return t;
        }

        // Sends the target to the given value now and tweens it back to where it was.
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            if (t.Locked || !t.active) return t;
            try { t.MakeFrom(isRelative); }
            catch (Exception e) { Debug.LogWarning("DOTween: From failed: " + e.Message); }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.complete) t.playing = true;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false) => t.Kill(complete);
        public static void Complete(this Tween t, bool withCallbacks = false) => t.Complete(withCallbacks);
        public static bool IsPlaying(this Tween t) => t.active && t.playing;

        public static float Duration(this Tween t, bool includeLoops = true) =>
            includeLoops && t.loops < 0 ? float.PositiveInfinity : includeLoops ? (float)t.FullDuration : t.duration;
    }

    public static class ShortcutExtensions
    {
        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration, bool snapping = false) =>
            new ValueTweener<float>(target, get, snapping ? x => set(MathF.Round(x)) : set, end, duration,
                                    (a, b, k) => a + (b - a) * k, (a, b) => a + b);

        static ValueTweener<Vector3> Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping = false) =>
            new ValueTweener<Vector3>(target, get, snapping ? v => set(new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z))) : set,
                                      end, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);

        static Vector3 With(Vector3 v, int axis, float value)
        {
            if (axis == 0) v.x = value; else if (axis == 1) v.y = value; else v.z = value;
            return v;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.x, x => target.position = With(target.position, 0, x), endValue, duration, snapping);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.position.y, y => target.position = With(target.position, 1, y), endValue, duration, snapping);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.localPosition.x, x => target.localPosition = With(target.localPosition, 0, x), endValue, duration, snapping);
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Float(target, () => target.localPosition.y, y => target.localPosition = With(target.localPosition, 1, y), endValue, duration, snapping);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleY(this Transform target, float endValue, float duration) =>
            Float(target, () => target.localScale.y, y => target.localScale = With(target.localScale, 1, y), endValue, duration);

        // Euler angles are tweened; Fast takes the shortest way on each axis, FastBeyond360 goes the full way.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, mode);

        static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, RotateMode mode)
        {
            var t = Vector(target, get, set, end, duration);
            // Every mode other than Fast tweens to the absolute Euler angles here. In DOTween,
            // WorldAxisAdd and LocalAxisAdd instead add the value to the current rotation.
            if (mode == RotateMode.Fast) t.adjustEnd = RotateOptions.Shortest;
            return t;
        }

        // Turns the target by the given Euler angles on top of its rotation, so other tweens can rotate it too.
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored in this stub: the step is always applied on world axes.
            // DOTween takes the mode into account.
            Vector3 done = Vector3.zero;
            return Vector(target, () => done, v =>
            {
                var step = v - done;
                done = v;
                target.rotation = Quaternion.Euler(step) * target.rotation;
            }, byValue, duration).SetRelative();
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration);

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.Complete(target, withCallbacks);
    }
}
