/// <summary>
/// A plain class with one shared instance, made on first use.
/// </summary>
public class SingletonTemplate<T> where T : class, new()
{
    private static T mInstance;

    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}
