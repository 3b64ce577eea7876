namespace Tween
{
    /// <summary>
    /// What a tween component is; TweenColor, TweenPosition and TweenScale implement it. Nothing
    /// calls through it.
    /// </summary>
    public interface ITween
    {
    }
}
