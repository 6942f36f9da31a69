using UnityEngine;

/// <summary>
/// Data attached to a UI object, e.g. the index of a button, read back in its click handler. The
/// data rides on a component of the object, so a copy made by Instantiate carries it too.
/// </summary>
public class UIContext : MonoBehaviour
{
    public object data;

    public static void Attach(GameObject obj, object data)
    {
        UIContext context = obj.GetComponent<UIContext>();
        if (context == null)
        {
            context = obj.AddComponent<UIContext>();
        }
        context.data = data;
    }

    /// <summary>
    /// The data attached to obj, or default(T) when none is attached.
    /// </summary>
    public static T Get<T>(GameObject obj)
    {
        UIContext context = obj.GetComponent<UIContext>();
        if (context == null || context.data == null)
        {
            return default(T);
        }
        return (T)context.data;
    }

    /// <summary>
    /// The data attached to obj; hasValue tells whether any is attached.
    /// </summary>
    public static T Get<T>(GameObject obj, ref bool hasValue)
    {
        UIContext context = obj.GetComponent<UIContext>();
        hasValue = context != null && context.data != null;
        return hasValue ? (T)context.data : default(T);
    }

    public static void Dettach(GameObject obj)
    {
        UIContext context = obj.GetComponent<UIContext>();
        if (context != null)
        {
            context.data = null;
        }
    }
}
