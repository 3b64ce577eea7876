// Stands in for DOTween's shortcut extensions (DOMove, DOLocalMove, DOScale, DOLocalRotate, DOColor, DOKill).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        // Turns each Euler angle the short way round to the end angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, tween =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 delta = new Vector3(Turn(from.x, endValue.x), Turn(from.y, endValue.y), Turn(from.z, endValue.z));
                tween.distance = delta.magnitude;
                return k => target.localRotation = Quaternion.Euler(from + delta * k);
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, tween =>
            {
                Color from = target.color;
                tween.distance = Math.Abs(endValue.r - from.r) + Math.Abs(endValue.g - from.g) + Math.Abs(endValue.b - from.b) + Math.Abs(endValue.a - from.a);
                return k => target.color = new Color(from.r + (endValue.r - from.r) * k, from.g + (endValue.g - from.g) * k,
                    from.b + (endValue.b - from.b) * k, from.a + (endValue.a - from.a) * k);
            });
        }

        // complete: callers pass only false; the tweens stop where they are.
        public static int DOKill(this Component target, bool complete = false)
        {
            return Tweener.KillAll(target);
        }

        private static Tweener To(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, tween =>
            {
                Vector3 from = get();
                tween.distance = (endValue - from).magnitude;
                return k => set(from + (endValue - from) * k);
            });
        }

        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }
}
