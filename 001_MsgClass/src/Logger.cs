/*
 * Static wrappers over Unity's Debug log; Error writes through LogWarning and Fatal through
 * LogError.
 */
using UnityEngine;

public class Logger
{
	public Logger()
	{
	}

	public static void Info(string i)
	{
		UnityEngine.Debug.Log(i);
	}

	public static void Error(string e)
	{
		UnityEngine.Debug.LogWarning(e);
	}
	public static void Error(object e)
	{
		UnityEngine.Debug.LogWarning(e);
	}
	public static void Fatal(string f)
	{
		UnityEngine.Debug.LogError(f);
	}
}
