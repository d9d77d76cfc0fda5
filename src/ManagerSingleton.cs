/// <summary>
/// A plain class of which the game keeps one, made on first use.
/// </summary>
public class ManagerSingleton<T> where T : class, new()
{
    private static T instance;

    public static T Instance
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
