using UnityEngine;

/// <summary>
/// Full-screen blocker raised while the UI must not take input, e.g. during a camera move. maskObj
/// is the blocking object (this object when unset), so the UIMask itself can stay active and keep
/// ins set while the mask is off.
/// </summary>
public class UIMask : MonoBehaviour
{
    public static UIMask ins = null;

    public GameObject maskObj;

    public bool IsActive
    {
        get { return _mask.activeSelf; }
    }

    private GameObject _mask
    {
        get { return maskObj != null ? maskObj : gameObject; }
    }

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

    public void SetEnable(bool enable)
    {
        _mask.SetActive(enable);
    }
}
