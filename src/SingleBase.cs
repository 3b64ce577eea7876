/// <summary>
/// A plain class with one instance, made on first use.
/// </summary>
public class SingleBase<T> where T : SingleBase<T>, new()
{
    private static T instance;

    public static T getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
            }
            return instance;
        }
    }
}
