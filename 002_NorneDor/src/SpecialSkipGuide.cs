/*
 * Guide step that shows nothing. If TargetUI is missing or inactive it moves on to the next guide;
 * otherwise it jumps to the guide index in SkipToGuide.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SpecialSkipGuide : GuideBase
{
    #region MEMBER_VARIABLES
    public int SkipToGuide = -1;
    #endregion

    #region UNITY_FUNCTION
    public override void StartGuide(GuidePlayManager mgr)
    {
        base.gameObject.SetActive(true);

        if (TargetUI == null || TargetUI.gameObject.activeInHierarchy == false)
        {
            base.gameObject.SetActive(false);
            mgr.GoNextGuide();
            return;
        }
        base.gameObject.SetActive(false);
        mgr.GoSpecificGuide(SkipToGuide);
    }

    public override void EndGuide()
    {
        base.EndGuide();
    }
    #endregion
}
