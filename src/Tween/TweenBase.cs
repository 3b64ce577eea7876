/*
 * Base for components that animate one property with a DOTween tweener, sharing delay, duration,
 * easing, looping and a completion callback. A subclass overrides PlayTween to kill any old tween,
 * create a new one aimed at to or from, and then call this base PlayTween, which applies the
 * shared settings. PlayForward and PlayBackwards both go through Play, which stores the callback
 * and starts the tween. Enabling with TriggerType.Visible plays forward, and disabling or
 * destroying kills the tween.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace Tween
{
    public class TweenBase : MonoBehaviour
    {
        public float delay = 0;
        public PlayStyle PlayStyle;
        public TriggerType TriggerType;
        public int TriggerGroup;

        // 执行时间
        public float duration = 1;

        public Ease ease = Ease.Linear;

        // 曲线
        public AnimationCurve AnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);

        public bool isUseAnimationCurve;
        public bool isSpeedBased;

        protected Action onComplete;
        protected Tweener _tweener;

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
            // Subclasses reset their property to from before calling this, so a Visible tween
            // starts from the same value each time the object is shown.
            if (TriggerType == TriggerType.Visible)
            {
                this.PlayForward();
            }
        }

        protected virtual void OnDisable()
        {
            OnStop();
        }

        public virtual void OnReset()
        {
        }

        public virtual void PlayForward(Action onComplete = null)
        {
            Play(true, onComplete);
        }

        public virtual void PlayBackwards(Action onComplete = null)
        {
            Play(false, onComplete);
        }

        protected virtual void Play(bool isForward, Action onComplete = null)
        {
            this.onComplete = onComplete;
            // Backwards still calls PlayForward: the subclass has already built a tween whose
            // target is from, so this just runs it toward that value.
            PlayTween(isForward).PlayForward();
        }

        protected virtual Tweener PlayTween(bool isForward)
        {
            int loop;
            LoopType loopType;
            GetData(out loop, out loopType);
            // Expects _tweener to have been assigned by the subclass just before; this method only
            // configures it.
            _tweener.SetLoops(loop, loopType).SetDelay(delay);
            if (this.isUseAnimationCurve)
                this._tweener.SetEase(AnimationCurve);
            else
                this._tweener.SetEase(ease);
            this._tweener
                .SetSpeedBased(this.isSpeedBased)
                .OnComplete(OnComplete);

            return _tweener;
        }

        public bool IsPlaying
        {
            get
            {
                if (_tweener == null) return false;
                return _tweener.IsPlaying();
            }
        }

        public void OnPause()
        {
            if (_tweener != null)
                _tweener.Pause();
        }

        public void OnContinue()
        {
            if (_tweener != null)
                _tweener.Play();
        }

        public void OnStop()
        {
            if (_tweener != null)
                _tweener.Kill();
            // Cleared so IsPlaying reports false and OnPause or OnContinue do nothing until the
            // next Play.
            _tweener = null;
        }

        protected void GetData(out int loop, out LoopType loopType)
        {
            switch (PlayStyle)
            {
                case PlayStyle.Loop:
                    // -1 is DOTween's infinite loop count; PingPong uses Yoyo so each loop
                    // reverses direction.
                    loop = -1;
                    loopType = LoopType.Restart;
                    break;

                case PlayStyle.Once:
                    loop = 0;
                    loopType = LoopType.Restart;
                    break;

                case PlayStyle.PingPong:
                    loop = -1;
                    loopType = LoopType.Yoyo;
                    break;

                default:
                    loop = 0;
                    loopType = LoopType.Restart;
                    break;
            }
        }

        protected void OnComplete()
        {
            if (onComplete != null)
            {
                // Only the callback passed to the latest Play is kept, since each Play overwrites
                // the field.
                onComplete();
            }
        }

        private void OnDestroy()
        {
            OnStop();
        }
    }

    public enum PlayStyle
    {
        Once,
        Loop,
        PingPong
    }

    public enum TriggerType
    {
        Visible,
        Normal,
        Trigger
    }
}
