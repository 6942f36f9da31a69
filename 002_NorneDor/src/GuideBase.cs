using UnityEngine;

/// <summary>
/// One step of a lobby guide. Starting it lights TargetUI above the guide mask with the finger on
/// TargetButton (HighLightEffectWidget) and waits for TargetButton to be pressed; the press ends
/// the step and the manager that started it goes on to the next step. Steps whose target is found
/// at run time set TargetUI and TargetButton before starting the base step; _selfUpdate runs every
/// frame while the step's object is active.
/// </summary>
[System.Serializable]
public class GuideBase : MonoBehaviour
{
    public RectTransform TargetUI;
    public RectTransform TargetButton;

    private GuidePlayManager _manager;
    private GameObject _pressObj;

    public virtual void StartGuide(GuidePlayManager mgr)
    {
        _manager = mgr;
        gameObject.SetActive(true);

        Singleton<HighLightEffectWidget>.Instance.SetHighLight(false, TargetUI, TargetButton);

        if (TargetButton != null)
        {
            _pressObj = TargetButton.gameObject;
            // The button's own handlers run first (onClick), so the step moves on after the
            // button has done its work.
            UGUIListener.Get(_pressObj).onClickNoSound += _onTargetPressed;
        }
    }

    /// <summary>
    /// Stops waiting for the press, puts the lit target back and hides the step.
    /// </summary>
    public virtual void EndGuide()
    {
        if (_pressObj != null)
        {
            UGUIListener.Get(_pressObj).onClickNoSound -= _onTargetPressed;
            _pressObj = null;
        }
        Singleton<HighLightEffectWidget>.Instance.CancelHighLight(TargetUI);
        gameObject.SetActive(false);
    }

    protected virtual void _selfUpdate()
    {
    }

    void Update()
    {
        _selfUpdate();
    }

    private void _onTargetPressed(GameObject obj)
    {
        GuidePlayManager mgr = _manager;
        _manager = null;
        EndGuide();
        if (mgr != null)
        {
            mgr.GoNextGuide();
        }
    }
}
