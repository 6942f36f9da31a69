using UnityEngine;

/// <summary>
/// Errors and warnings depend only on m_IsOpenDebug. Plain logs also need m_IsOpenLog, which starts
/// false, so Log prints nothing unless that switch is changed.
/// </summary>
public class DebugHandler
{
    static bool m_IsOpenDebug = true;

    /// <summary>
    /// 是否开启了显示Log的功能
    /// </summary>
    static bool m_IsOpenLog = false;

    /// <summary>
    /// 关于log等。。。
    /// </summary>
    /// <param name="msg"></param>
    public static void LogError(object msg)
    {
        if (m_IsOpenDebug == true)
        {
            Debug.LogError(msg);
        }
    }

    /// <summary>
    /// 调试猜出warn
    /// </summary>
    /// <param name="msg"></param>
    public static void LogWarning(object msg)
    {
        if (m_IsOpenDebug == true)
        {
            Debug.LogWarning(msg);
        }
    }

    /// <summary>
    /// 处理log
    /// </summary>
    /// <param name="msg"></param>
    public static void Log(object msg)
    {
        if (m_IsOpenDebug == true && m_IsOpenLog == true)
        {
            Debug.Log(msg);
        }
    }

}
