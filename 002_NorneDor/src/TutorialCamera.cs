using UnityEngine;

/// <summary>
/// The battle camera of the tutorial scene (also reached as BattleCamera._ins). The steps switch
/// its touch rotation on and off; ResetStep2CameraTouchInput gives the touch input back its free
/// state when a step that steered the view ends: any drag in progress is dropped, the limited mode
/// is left and the camera turns freely again.
/// </summary>
public class TutorialCamera : BattleCamera
{
    public static TutorialCamera _instance;

    protected override void Awake()
    {
        base.Awake();
        _instance = this;
    }

    protected override void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
        base.OnDestroy();
    }

    public void ResetStep2CameraTouchInput()
    {
        _fingerId = -1;
        _rotateLimit = false;
        IsAutoAim = false;
        IsAutoToShowMakerHp = false;
        canRotate = true;
    }
}
