// DOTween stand-in: Tween, Tweener and Sequence. Time is the engine's simulated frame time; a tween
// starts on the first update after its creation (once its delay has passed).
using System;
using System.Collections.Generic;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const double Eps = 1e-5;
        internal object target;
        internal float duration, delay;
        internal double elapsed, elapsedDelay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool isRelative, autoKill = true, playing = true, active = true, started, complete, delayDone;
        internal Sequence parent;
        internal TweenCallback onComplete, onUpdate, onKill;

        internal Tween() => TweenManager.Add(this);

        internal double FullDuration => loops < 0 ? double.PositiveInfinity : (double)duration * loops;
        internal bool TargetDead => target is UnityEngine.Object o && o == null;
        internal bool Locked => started || parent != null;

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // The loop index at elapsed time e, and the position inside that loop (run backwards on odd Yoyo loops).
        internal (int loop, double pos) LoopPos(double e)
        {
            int loop; double pos;
            if (duration <= 0f) { loop = Math.Max(loops, 1) - 1; pos = 0; }
            else if (e >= FullDuration - Eps) { loop = loops - 1; pos = duration; }
            else { loop = (int)Math.Floor(e / duration); pos = Math.Clamp(e - (double)loop * duration, 0, duration); }
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) pos = duration - pos;
            return (loop, pos);
        }

        internal void Start()
        {
            started = delayDone = true;
            try { Setup(); }
            catch (Exception ex)
            {
                // Safe mode: a tween whose start value cannot be read (a missing target) is killed, with a warning.
                Debug.LogWarning("DOTween: a tween was killed because reading its start value failed: " + ex.Message);
                if (parent == null) Kill(false); else Die();
            }
        }
        internal virtual void Setup() { }
        // Renders the tween at elapsed time e (loops included); false if it died doing so.
        internal abstract bool Goto(double e, bool callbacks);

        // One update of a root tween.
        internal void Step(double dt)
        {
            if (!delayDone)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay - Eps) return;
                dt = Math.Max(0, elapsedDelay - delay);
                delayDone = true;
            }
            if (TargetDead) { Kill(false); return; }
            if (!started) Start();
            if (!active) return;
            elapsed = Math.Min(elapsed + dt, FullDuration);
            if (elapsed >= FullDuration - Eps) elapsed = FullDuration;
            if (!Goto(elapsed, true) || !active) return;
            Fire(onUpdate);
            if (active && elapsed >= FullDuration) Finish();
        }

        void Finish()
        {
            complete = true;
            playing = false;
            Fire(onComplete);
            if (autoKill && active) Kill(false);
        }

        internal bool Complete(bool withCallbacks)
        {
            if (!active || parent != null || loops < 0 || complete) return false;
            if (TargetDead) { Kill(false); return false; }
            if (!started) Start();
            elapsed = FullDuration;
            if (!Goto(elapsed, withCallbacks) || !active) return false;
            Fire(onUpdate);
            if (active) Finish();
            return true;
        }

        internal bool Kill(bool doComplete)
        {
            if (!active || parent != null) return false;
            if (doComplete) Complete(false);
            if (!active) return true;
            Die();
            return true;
        }

        // Ends the tween for good: no more updates; OnKill fires.
        internal virtual void Die()
        {
            if (!active) return;
            active = playing = false;
            if (parent == null) TweenManager.Remove(this);
            Fire(onKill);
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void MakeFrom(bool relative);
        internal abstract void Apply(float k);

        internal override bool Goto(double e, bool callbacks)
        {
            var (_, pos) = LoopPos(e);
            float k = duration > 0f ? EaseManager.Evaluate(ease, (float)(pos / duration)) : 1f;
            try { Apply(k); }
            catch (Exception ex)
            {
                // Safe mode: a tween that cannot set its value is killed, with a warning.
                Debug.LogWarning("DOTween: a tween was killed because setting its value failed: " + ex.Message);
                if (parent == null) Kill(false); else Die();
                return false;
            }
            return true;
        }
    }

    sealed class ValueTweener<T> : Tweener
    {
        readonly Func<T> get;
        readonly Action<T> set;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        internal Func<T, T, T> adjustEnd; // (start, end) -> end actually tweened to
        T start, end;
        bool fromDone;

        internal ValueTweener(object target, Func<T> get, Action<T> set, T end, float duration,
                              Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.target = target; this.get = get; this.set = set; this.end = end;
            this.duration = Math.Max(0f, duration); this.lerp = lerp; this.add = add;
        }

        internal override void MakeFrom(bool relative)
        {
            T current = get();
            start = relative || isRelative ? add(current, end) : end;
            end = current;
            fromDone = true;
            set(start);
        }

        internal override void Setup()
        {
            if (fromDone) return;
            start = get();
            if (isRelative) end = add(start, end);
            else if (adjustEnd != null) end = adjustEnd(start, end);
        }

        internal override void Apply(float k) => set(k == 1f ? end : k == 0f ? start : lerp(start, end, k));
    }

    public sealed class Sequence : Tween
    {
        sealed class Item { public double at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        double lastInsert, cur;
        int curLoop;
        bool atStart = true;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert((float)lastInsert, t);

        public Sequence Insert(float atPosition, Tween t)
        {
            if (t == null || Locked || !active || t == this || !t.active || t.Locked)
            {
                Debug.LogWarning("DOTween: a tween can't be added to a sequence that started, or once it started, was killed or is nested");
                return this;
            }
            TweenManager.Remove(t);
            t.parent = this;
            t.autoKill = false;
            t.delayDone = true;
            double at = atPosition + t.delay;
            t.delay = 0f;
            if (t.loops < 0) t.loops = 1;
            lastInsert = at;
            items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, (float)(at + t.FullDuration));
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            if (!Locked) duration += Math.Max(0f, interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            if (!Locked && callback != null) items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        internal override bool Goto(double e, bool callbacks)
        {
            var (loop, pos) = LoopPos(e);
            if (loop < curLoop) curLoop = loop;
            while (curLoop < loop && active)
            {
                bool backwards = loopType == LoopType.Yoyo && (curLoop & 1) == 1;
                Move(backwards ? 0 : duration, callbacks);
                curLoop++;
                if (loopType == LoopType.Restart && active) Rewind();
            }
            if (active) Move(duration > 0f ? EaseManager.Evaluate(ease, (float)(pos / duration)) * (double)duration : 0, callbacks);
            return active;
        }

        // Moves the play head to p, rendering the nested tweens it passes and firing the callbacks it crosses.
        void Move(double p, bool callbacks)
        {
            double from = cur;
            bool forward = p >= from, first = atStart;
            cur = p;
            if (forward) atStart = false;
            for (int n = 0; n < items.Count && active; n++)
            {
                var it = items[forward ? n : items.Count - 1 - n];
                if (it.callback != null)
                {
                    bool hit = forward ? (it.at > from || first && it.at >= from) && it.at <= p : it.at >= p && it.at < from;
                    if (hit && callbacks) Fire(it.callback);
                    continue;
                }
                var t = it.tween;
                if (!t.active) continue;
                double end = it.at + t.FullDuration;
                if (forward ? it.at > p || end < from : it.at > from || end < p || !t.started) continue;
                if (t.TargetDead) { t.Die(); continue; }
                if (!t.started) t.Start();
                double local = Math.Clamp(p - it.at, 0, t.FullDuration);
                t.elapsed = local;
                if (!t.Goto(local, callbacks)) continue;
                Fire(t.onUpdate);
                if (local < t.FullDuration - Eps) t.complete = false;
                else if (!t.complete) { t.complete = true; if (callbacks) Fire(t.onComplete); }
            }
            // A sequence whose every nested tween lost its target, and that has no callbacks, is killed.
            if (active && items.Count > 0 && items.TrueForAll(x => x.callback == null && !x.tween.active))
            {
                if (parent == null) Kill(false); else Die();
            }
        }

        // Restart loops send every nested tween back to its start, last one first.
        void Rewind()
        {
            for (int n = items.Count - 1; n >= 0; n--)
            {
                var t = items[n].tween;
                if (t == null || !t.active || !t.started) continue;
                if (t.TargetDead) { t.Die(); continue; }
                t.elapsed = 0;
                t.complete = false;
                t.Goto(0, false);
            }
            cur = 0;
            atStart = true;
        }

        internal override void Die()
        {
            if (!active) return;
            base.Die();
            foreach (var it in items)
                if (it.tween != null && it.tween.active) it.tween.Die();
        }
    }
}
