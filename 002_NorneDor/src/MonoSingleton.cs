using UnityEngine;

/// <summary>
/// Component singleton. Instance returns the live component: the one already in the scene if there
/// is one, else a new GameObject carrying it. Once the application is quitting no new one is made,
/// so teardown code that checks Instance against null gets null.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;
    private static bool _isQuitting;

    public static T Instance
    {
        get
        {
            if (_instance != null)
            {
                return _instance;
            }
            _instance = FindObjectOfType<T>();
            if (_instance == null && !_isQuitting)
            {
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return _instance;
        }
    }

    protected virtual void OnApplicationQuit()
    {
        _isQuitting = true;
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
