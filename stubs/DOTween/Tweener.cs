// Stands in for DOTween (DG.Tweening): tweens that interpolate a value frame by frame after the engine's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only Restart and Yoyo exist in this stub; DOTween's LoopType also has Incremental.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// Only Linear and OutQuad exist in this stub (OutQuad maps k to k*(2-k)), while DOTween's Ease
    /// offers many more curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public class Tweener
    {
        private static readonly List<Tweener> active = new List<Tweener>();

        internal readonly object target;
        private readonly Func<Tweener, Action<float>> begin;
        private Action<float> apply;
        internal float distance;
        private float duration;
        private float delay;
        private float elapsed;
        private int loops = 1;
        private LoopType loopType;
        private Ease ease = Ease.OutQuad; // DOTween's default ease
        private AnimationCurve curve;
        private bool speedBased;
        private bool started;
        private bool paused;
        private bool killed;
        private Action onComplete;

        static Tweener()
        {
            Engine.AfterUpdate += Tick;
        }

        // begin runs when the tween starts (after its delay): it reads the start value, sets distance (for speed-based
        // tweens) and returns what sets the value at a point 0..1 of the way.
        internal Tweener(object target, float duration, Func<Tweener, Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            active.Add(this);
        }

        public Tweener SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            curve = null;
            return this;
        }

        public Tweener SetEase(AnimationCurve curve)
        {
            this.curve = curve;
            return this;
        }

        public Tweener SetSpeedBased(bool isSpeedBased)
        {
            speedBased = isSpeedBased;
            return this;
        }

        public Tweener OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public Tweener Play()
        {
            paused = false;
            return this;
        }

        public void PlayForward()
        {
            paused = false;
        }

        public Tweener Pause()
        {
            paused = true;
            return this;
        }

        public bool IsPlaying()
        {
            return !killed && !paused;
        }

        public void Kill()
        {
            if (killed)
            {
                return;
            }
            killed = true;
            active.Remove(this);
        }

        internal static int KillAll(object target)
        {
            List<Tweener> found = active.FindAll(t => ReferenceEquals(t.target, target));
            found.ForEach(t => t.Kill());
            return found.Count;
        }

        private void Start()
        {
            if (!started)
            {
                started = true;
                apply = begin(this);
                if (speedBased)
                {
                    duration = duration > 0 ? distance / duration : 0;
                }
            }
        }

        private float Eased(float k)
        {
            if (curve != null)
            {
                return curve.Evaluate(k);
            }
            return ease == Ease.OutQuad ? k * (2 - k) : k;
        }

        private static void Tick()
        {
            foreach (Tweener t in active.ToArray())
            {
                if (t.killed)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                    active.Remove(t);
                    continue;
                }
                if (!t.paused)
                {
                    t.Advance(Time.deltaTime);
                }
            }
        }

        private void Advance(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0)
                {
                    return;
                }
                dt = -delay;
            }
            Start();
            elapsed += dt;
            int cycles = loops < 0 ? int.MaxValue : Math.Max(loops, 1);
            bool done = duration <= 0 || elapsed >= duration * cycles;
            int cycle = done ? cycles - 1 : (int)(elapsed / duration);
            float k = done ? 1 : elapsed / duration - cycle;
            if (loopType == LoopType.Yoyo && cycle % 2 == 1)
            {
                k = 1 - k;
            }
            apply(Eased(k));
            if (done)
            {
                killed = true;
                active.Remove(this);
                onComplete?.Invoke();
            }
        }
    }
}
