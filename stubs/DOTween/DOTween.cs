// DOTween stand-in: the DOTween static class and the manager that the engine's frame loop drives.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    static class TweenManager
    {
        static readonly List<Tween> roots = new List<Tween>();

        static TweenManager()
        {
            Engine.TweenUpdate = Update;
            Engine.TweenReset = Reset;
        }

        internal static void Touch() { }
        internal static void Add(Tween t) => roots.Add(t);
        internal static void Remove(Tween t) => roots.Remove(t);
        internal static Tween[] Roots => roots.ToArray();

        // Tweens made during this update start on the next one.
        static void Update(float deltaTime, float unscaledDeltaTime)
        {
            // Only the scaled deltaTime advances tweens and unscaledDeltaTime is ignored, unlike
            // DOTween, where a tween set to ignore the time scale runs on unscaled time.
            foreach (var t in roots.ToArray())
                if (t.active && t.playing && !t.complete) t.Step(deltaTime);
        }

        static void Reset()
        {
            foreach (var t in roots) t.active = t.playing = false;
            roots.Clear();
        }
    }

    public static class DOTween
    {
        // Recycling, safe mode and logging are fixed in the stand-in (no recycling, safe mode on).
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) =>
            TweenManager.Touch();

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new ValueTweener<float>(null, () => getter(), x => setter(x), endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new ValueTweener<Vector3>(null, () => getter(), x => setter(x), endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);

        // Root tweens only: a tween nested in a Sequence is controlled by its Sequence.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            // A tween matches only when its target is the very same object, so an id such as a
            // string or number matches nothing here, unlike DOTween, which also kills the tweens
            // whose id equals it.
            foreach (var t in TweenManager.Roots)
                if (t.active && targetOrId != null && ReferenceEquals(t.target, targetOrId) && t.Kill(complete)) n++;
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.Roots)
                if (t.Kill(complete)) n++;
            return n;
        }

        public static int CompleteAll(bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in TweenManager.Roots)
                if (t.Complete(withCallbacks)) n++;
            return n;
        }

        internal static int Complete(object target, bool withCallbacks)
        {
            int n = 0;
            foreach (var t in TweenManager.Roots)
                if (ReferenceEquals(t.target, target) && t.Complete(withCallbacks)) n++;
            return n;
        }
    }
}
