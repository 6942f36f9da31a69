/*
 * Guide step that only hands control back through the manager's SpecialPlay.
 */
using UnityEngine;

[System.Serializable]
public class SpecialReturnGuide : GuideBase
{
    #region UNITY_FUNTION
    public override void StartGuide(GuidePlayManager mgr)
    {
        mgr.SpecialPlay();
    }
    #endregion
}
