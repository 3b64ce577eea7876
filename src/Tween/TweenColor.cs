/*
 * Tweens the color of a UGUI Graphic on the same object between from and to, reusing TweenBase for
 * timing, looping and callbacks.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Tween
{
    /// <summary>
    /// 颜色(UGUI)
    /// </summary>
    public class TweenColor : TweenBase, ITween
    {
        public Color from = Color.white;

        public Color to = Color.white;

        private Graphic graphic;

        protected override void OnEnable()
        {
            if (TriggerType == TriggerType.Visible)
            {
                Graphic.color = from;
            }

            base.OnEnable();
        }

        private Graphic Graphic
        {
            get
            {
                // Looked up once and cached; it stays null if the object has no Graphic, and the
                // next access searches again.
                if (graphic == null)
                {
                    graphic = transform.GetComponent<Graphic>();
                }

                return graphic;
            }
        }

        public override void OnReset()
        {
            base.OnReset();

            Graphic.color = from;
        }

        protected override void Play(bool isForward, Action onComplete = null)
        {
            // Without a Graphic nothing plays, so the completion callback is never called.
            if (Graphic == null) return;

            base.Play(isForward, onComplete);
        }

        protected override Tweener PlayTween(bool isForward)
        {
            // The previous tween is killed first so two tweens never drive the color at once.
            if (_tweener != null)
                _tweener.Kill();
            if (isForward)
            {
                _tweener = Graphic.DOColor(to, duration);
            }
            else
            {
                _tweener = Graphic.DOColor(from, duration);
            }

            return base.PlayTween(isForward);
        }
    }
}
