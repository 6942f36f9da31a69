/*
 * Tutorial step that points at a main gun entry of LookWeaponPanel. If that entry is missing or
 * inactive at start, the manager is kept and _selfUpdate polls every frame. Once the entry is
 * active, the base guide starts; if the 3-second budget runs out first, the step ends instead.
 */
using UnityEngine;

[System.Serializable]
public class WeaponGuide : GuideBase
{
    #region MEMBER_VARIABLES
    private GuidePlayManager _tmpMgr = null;
    private bool _isTargetReady = true;
    /// <summary>
    /// Counts down only while waiting for the target. Running out ends the step without ever
    /// starting it.
    /// </summary>
    private float _maxWaitTime  = 3.0f;
    #endregion

    #region UNITY_FUNTION
    public override void StartGuide(GuidePlayManager mgr)
    {
        base.gameObject.SetActive(true);

        // get target panel
        LookWeaponPanel LWP = UIManager.ins.GetCompByName<LookWeaponPanel>("LookWeaponPanel");
        TargetUI = (LWP.GetAMainGunObj().transform as RectTransform);
        TargetButton = (LWP.GetAMainGunObj().transform as RectTransform);
        if (TargetUI == null || TargetUI.gameObject.activeInHierarchy == false)
        {
            _isTargetReady = false;
            _tmpMgr = mgr;
            return;
        }

        base.StartGuide(mgr);
    }

    public override void EndGuide()
    {
        base.EndGuide();
    }

    protected override void _selfUpdate()
    {
        if (!_isTargetReady)
        {
            if (TargetUI != null && TargetUI.gameObject.activeInHierarchy)
            {
                _isTargetReady = true;
                base.StartGuide(_tmpMgr);
            }
            else
            {
                _maxWaitTime -= Time.deltaTime;
                if (_maxWaitTime <= 0.0001f)
                {
                    _maxWaitTime = 5.0f;

                    _isTargetReady = true;
                    EndGuide();
                }
            }
        }
    }
    #endregion
}
