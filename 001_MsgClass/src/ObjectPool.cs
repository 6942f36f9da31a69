using System;
using System.Collections.Generic;


public  class ObjectPool
{
	private static Dictionary<Type, List<object>> pool = new Dictionary<Type, List<object>>();

	public static void ReturnInstance<T>(T o) where T : IClear
	{
		if (o == null)
			return;
        o.Clear();
		var type = o.GetType();
		// The socket's receive thread takes sessions while the main thread returns them.
		lock (pool)
		{
		if (!pool.ContainsKey(type))
		{
			AddType(type);
		}

        var queue = pool[type];

		if (!queue.Contains(o))
			queue.Add(o);
		}
	}

	static private List<object> AddType(Type type)
	{
		List<object> queue = new List<object>();
		pool.Add(type, queue);
		return queue;
	}

	public static T GetInstance<T>(Type type = null) where T : IClear
	{
		if (type == null)
			type = typeof(T);
		lock (pool)
		{
		if (!pool.ContainsKey(type))
			AddType(type);
		
        var queue = pool[type];

		if (queue.Count > 0)
		{
			T o = (T)queue[0];
			queue.RemoveAt(0);
			return o;
		}
		}

		return (T)GetClassInstance(type);
	}

	public static T GetInstance<T>(string className) where T : IClear
	{
		var  type = Type.GetType(className);
		return GetInstance<T>(type);
	}

	static private object GetClassInstance(Type type)
	{
		if (type != null)
		{
			object o = type.Assembly.CreateInstance(type.FullName);
			return o;
		}
		return null;
	}

	public static void Clear(Type type)
	{
		if (pool.ContainsKey(type))
		{
            pool[type].Clear();
            pool.Remove(type);
		}
	}

	public static void Clear()
	{
        foreach (var o in new List<Type>(pool.Keys))
            pool[o].Clear();
        pool.Clear();
    }
}
