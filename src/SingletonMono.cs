/// <summary>
/// A scene component with one instance, set in Awake.
/// </summary>
public class SingletonMono<T> : MonoBase where T : SingletonMono<T>
{
    public static T Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = (T)this;
    }
}
