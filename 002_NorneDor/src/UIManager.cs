using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the UI panels of the current scene by their GameObject name. Panels sit anywhere under the
/// UIManager's object, active or not; a name not found there is looked up among the active objects
/// of the scene. A found component is kept until it is destroyed.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager ins = null;

    private Dictionary<string, GameObject> _uiDic = new Dictionary<string, GameObject>();

    void Awake()
    {
        ins = this;
    }

    void OnDestroy()
    {
        if (ins == this)
        {
            ins = null;
        }
    }

    /// <summary>
    /// The component T on the UI object named name, or null when there is no such object or it has
    /// no T.
    /// </summary>
    public T GetCompByName<T>(string name) where T : Component
    {
        GameObject obj = _findUI(name);
        if (obj == null)
        {
            Debug.LogWarning("UIManager: no UI named " + name);
            return null;
        }
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// A panel (BaseUIClass) is shown or hidden through its own SetVisible, any other component by
    /// activating its object.
    /// </summary>
    public void SetUIVisible<T>(string name, bool isVisible) where T : Component
    {
        T comp = GetCompByName<T>(name);
        if (comp == null)
        {
            return;
        }
        BaseUIClass panel = comp as BaseUIClass;
        if (panel != null)
        {
            panel.SetVisible(isVisible);
        }
        else
        {
            comp.gameObject.SetActive(isVisible);
        }
    }

    /// <summary>
    /// Shows the tutorial officer's dialog (the "Dialog" panel) with the given dialog and officer.
    /// </summary>
    public void ShowOfficerPrompt(int dialogID, int officerID)
    {
        TutorialDialog dialog = GetCompByName<TutorialDialog>("Dialog");
        if (dialog == null)
        {
            return;
        }
        dialog.gameObject.SetActive(true);
        dialog.ShowDialog(dialogID, officerID);
    }

    private GameObject _findUI(string name)
    {
        GameObject obj;
        if (_uiDic.TryGetValue(name, out obj) && obj != null)
        {
            return obj;
        }
        obj = null;
        Transform[] all = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i].name == name)
            {
                obj = all[i].gameObject;
                break;
            }
        }
        if (obj == null)
        {
            obj = GameObject.Find(name);
        }
        if (obj != null)
        {
            _uiDic[name] = obj;
        }
        return obj;
    }
}
