/*
 * Moves the transform between from and to, in world space when isWorld is set and in local space
 * otherwise. OnEnable, OnReset and PlayTween all branch on isWorld, so the flag decides both where
 * from is applied and which DOTween move is made.
 */
using DG.Tweening;
using UnityEngine;

namespace Tween
{
    public class TweenPosition : TweenBase, ITween
    {
        public Vector3 from;

        public Vector3 to;

        public bool isWorld;

        protected override void OnEnable()
        {
            if (TriggerType == TriggerType.Visible)
            {
                // from and to are read in the space isWorld selects at the moment of the call, so
                // the same values land in different places when the flag changes.
                if (isWorld)
                {
                    this.transform.position = from;
                }
                else
                {
                    this.transform.localPosition = from;
                }
            }

            base.OnEnable();
        }

        public override void OnReset()
        {
            base.OnReset();
            if (isWorld)
            {
                this.transform.position = from;
            }
            else
            {
                this.transform.localPosition = from;
            }
        }

        protected override Tweener PlayTween(bool isForward)
        {
            // Killing first keeps only one move tween on this transform.
            if (_tweener != null)
                _tweener.Kill();
            if (isWorld)
            {
                if (isForward)
                {
                    _tweener = this.transform.DOMove(to, duration);
                }
                else
                {
                    _tweener = this.transform.DOMove(from, duration);
                }
            }
            else
            {
                if (isForward)
                {
                    _tweener = this.transform.DOLocalMove(to, duration);
                }
                else
                {
                    _tweener = this.transform.DOLocalMove(from, duration);
                }
            }

            return base.PlayTween(isForward);
        }
    }
}
