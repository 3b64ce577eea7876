/*
 * Scales the transform's local scale between from and to; both default to Vector3.one, so until
 * they are set the tween changes nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// 缩放
    /// </summary>
    public class TweenScale : TweenBase, ITween
    {
        public Vector3 from = Vector3.one;

        public Vector3 to = Vector3.one;

        protected override void OnEnable()
        {
            if (TriggerType == TriggerType.Visible)
            {
                // Setting from here makes a Visible tween grow or shrink from the same start each
                // time the object is enabled.
                this.transform.localScale = from;
            }

            base.OnEnable();
        }

        public override void OnReset()
        {
            base.OnReset();
            this.transform.localScale = from;
        }

        protected override Tweener PlayTween(bool isForward)
        {
            if (_tweener != null)
                _tweener.Kill();
            if (isForward)
            {
                _tweener = this.transform.DOScale(to, duration);
            }
            else
            {
                _tweener = this.transform.DOScale(from, duration);
            }

            return base.PlayTween(isForward);
        }
    }
}
