/*
 * Lists the components of each SystemType in one static dictionary; a type's list is made on its
 * first registration, and ComponentUnRegister removes a component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Register of the components that make up each menu system, kept while they are alive.
/// </summary>
public static class MenuManager
{
    public enum SystemType
    {
        MainMenu,
    }

    private static Dictionary<SystemType, List<Component>> _compDic = new Dictionary<SystemType, List<Component>>();

    public static void ComponentRegister(SystemType type, Component comp)
    {
        List<Component> list;
        if (!_compDic.TryGetValue(type, out list))
        {
            list = new List<Component>();
            _compDic.Add(type, list);
        }
        // A repeat registration adds nothing, so one unregister call removes the component.
        if (!list.Contains(comp))
        {
            list.Add(comp);
        }
    }

    public static void ComponentUnRegister(SystemType type, Component comp)
    {
        List<Component> list;
        if (_compDic.TryGetValue(type, out list))
        {
            list.Remove(comp);
        }
    }
}
