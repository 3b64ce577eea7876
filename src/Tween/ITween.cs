using System;

namespace Tween
{
    /// <summary>
    /// What a tween component plays; TweenBase implements it.
    /// </summary>
    public interface ITween
    {
        void PlayForward(Action onComplete = null);

        void PlayBackwards(Action onComplete = null);

        void OnReset();
    }
}
