/*
 * Rotates the transform in local space between two sets of Euler angles, from and to, through
 * TweenBase.
 */
using DG.Tweening;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// 旋转
    /// </summary>
    public class TweenRotation : TweenBase
    {
        public Vector3 @from;

        public Vector3 to;

        protected override void OnEnable()
        {
            if (TriggerType == TriggerType.Visible)
            {
                // from is in degrees per axis, turned into a quaternion; for example (0, 90, 0)
                // turns the object a quarter turn about its local y axis.
                this.transform.localRotation = Quaternion.Euler(from);
            }

            base.OnEnable();
        }

        public override void OnReset()
        {
            base.OnReset();
            this.transform.localRotation = Quaternion.Euler(from);
        }

        protected override Tweener PlayTween(bool isForward)
        {
            // The old tween is killed before the new one starts.
            if (_tweener != null)
                _tweener.Kill();
            if (isForward)
            {
                _tweener = this.transform.DOLocalRotate(to, duration);
            }
            else
            {
                _tweener = this.transform.DOLocalRotate(from, duration);
            }

            return base.PlayTween(isForward);
        }
    }
}
