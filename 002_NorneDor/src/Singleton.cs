/// <summary>
/// Plain singleton: Instance is created on first use and then shared. Classes take it either by
/// inheriting (CommonFunc : Singleton&lt;CommonFunc&gt;) or through Singleton&lt;T&gt;.Instance.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }
}
