namespace Tween
{
    /// <summary>
    /// What a tween component is; TweenBase implements it. Nothing calls through it.
    /// </summary>
    public interface ITween
    {
    }
}
