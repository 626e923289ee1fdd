// Stand-in for DOTween (DG.Tweening): tweens, sequences, easing and the loop that advances them once a
// frame in the engine stand-in (EngineHost.TweenUpdate). Nothing of the real library is used.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease { Unset = 0, Linear = 1, InSine = 2, OutQuad = 6, InCubic = 8, InOutQuint = 16, OutBack = 27, OutBounce = 30 }
    public enum LoopType { Restart = 0, Yoyo = 1 }
    public enum PathType { CatmullRom = 1 }
    public enum RotateMode { FastBeyond360 = 1, LocalAxisAdd = 3 }

    public abstract class Tween
    {
        // Within a frame the loop is treated as done when this close to its end (summed float steps).
        const float Eps = 1e-5f;
        static readonly List<Tween> active = new List<Tween>();

        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool unscaled, killed, started, completed;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal float startInParent;   // where a nested tween begins in its sequence (its delay included)
        internal float position = -1;   // last time it was sent to; -1 before that
        int bornFrame;

        static Tween()
        {
            EngineHost.TweenUpdate += Update;
            EngineHost.ResetEvent += () => { foreach (var t in active) t.killed = true; active.Clear(); };
        }

        protected Tween(Ease ease)
        {
            this.ease = ease;
            bornFrame = Time.frameCount;
            active.Add(this);
        }

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;

        // A tween starts counting from the frame after the one it was made in, so a tween made at time t
        // with duration d ends on the first frame whose time reaches t + d.
        static void Update()
        {
            int n = active.Count;
            for (int i = 0; i < n; i++)
            {
                Tween t = active[i];
                if (t.killed || t.parent != null || t.completed || t.bornFrame == Time.frameCount) continue;
                if (t.TargetGone) { t.killed = true; continue; }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                if (t.elapsed < t.delay) continue;
                try { t.Goto(Math.Min(t.elapsed - t.delay, t.Full)); }
                catch (Exception e)
                {
                    // As DOTween's safe mode: the failing tween is killed, the others go on.
                    Debug.Log("[DOTween] A tween was killed by an exception in its callback: " + e);
                    t.killed = true;
                }
                if (t.completed) t.killed = true;
            }
            active.RemoveAll(t => t.killed || t.parent != null);
        }

        // Puts the tween at time t after its delay (0..Full), firing OnComplete when it reaches the end.
        internal void Goto(float t)
        {
            if (!started) { started = true; Begin(); }
            position = t;
            bool end = t >= Full - Eps;
            int loop = 0;
            float x = duration;
            if (end) loop = loops - 1;
            else if (duration > 0)
            {
                loop = (int)Math.Floor(t / duration);
                x = t - loop * duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) x = duration - x;
            Apply(x);
            if (!end) completed = false;
            else if (!completed)
            {
                completed = true;
                onComplete?.Invoke();
            }
        }

        internal void DoKill(bool complete)
        {
            if (killed || parent != null) return;
            if (complete && !completed && loops >= 0) Goto(Full);
            killed = true;
        }

        internal void DoRestart()
        {
            if (killed || parent != null) return;
            elapsed = 0;
            completed = false;
            if (started) Goto(0);
        }

        internal virtual bool TargetGone => false;
        protected virtual void Begin() { }
        // x: time within one loop, 0..duration.
        protected abstract void Apply(float x);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InCubic: return t * t * t;
                case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - (float)Math.Pow(2 - 2 * t, 5) / 2;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    float u = t - 1;
                    return 1 + (s + 1) * u * u * u + s * u * u;
                case Ease.OutBounce:
                    const float n = 7.5625f, d = 2.75f;
                    if (t < 1 / d) return n * t * t;
                    if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
                    if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
                    t -= 2.625f / d;
                    return n * t * t + 0.984375f;
                default: return t * (2 - t);   // OutQuad, also for Unset (DOTween's default ease)
            }
        }
    }

    /// <summary>One value driven from a start (read when it starts, after its delay) to an end.</summary>
    public class Tweener : Tween
    {
        readonly UnityEngine.Object target;
        readonly Func<Action<float>> begin;   // reads the start value, returns the setter of the eased 0..1 progress
        Action<float> set;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin) : base(Ease.OutQuad)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override bool TargetGone => !ReferenceEquals(target, null) && target == null;
        protected override void Begin() { if (!TargetGone) set = begin(); }

        protected override void Apply(float x)
        {
            if (set != null && !TargetGone) set(Evaluate(ease, duration > 0 ? x / duration : 1));
        }
    }

    /// <summary>Tweens placed on one timeline; the sequence's own ease bends the whole timeline.</summary>
    public sealed class Sequence : Tween
    {
        readonly List<Tween> children = new List<Tween>();   // in order of where they begin
        internal float lastInsert;
        float lastTime;

        internal Sequence() : base(Ease.Linear) { }

        internal void Add(float at, Tween t)
        {
            t.parent = this;
            t.startInParent = at + t.delay;
            lastInsert = at;
            int i = children.Count;
            while (i > 0 && children[i - 1].startInParent > t.startInParent) i--;
            children.Insert(i, t);
            duration = Math.Max(duration, t.startInParent + t.Full);
        }

        // Children are sent to the sequence time in the direction it moves, so a child that begins where
        // another on the same target ends reads the value that one left.
        protected override void Apply(float x)
        {
            float time = duration > 0 ? Evaluate(ease, x / duration) * duration : 0;
            bool forward = time >= lastTime;
            lastTime = time;
            for (int k = 0; k < children.Count; k++)
            {
                Tween c = children[forward ? k : children.Count - 1 - k];
                if (!c.started && time < c.startInParent) continue;
                float ct = Math.Clamp(time - c.startInParent, 0, c.Full);
                if (ct != c.position) c.Goto(ct);
            }
        }
    }

    /// <summary>A zero-length step of a sequence that only calls back.</summary>
    sealed class CallbackStep : Tween
    {
        internal CallbackStep(TweenCallback callback) : base(Ease.Linear) { onComplete = callback; }
        protected override void Apply(float x) { }
    }
}
