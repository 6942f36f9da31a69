/*
 * Tutorial step that activates its guide object, switches ShipUnlockPanel into tutorial mode, and
 * then runs the base guide start.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ShipBuyGuide : GuideBase
{
    #region UNITY_FUNTION
    public override void StartGuide(GuidePlayManager mgr)
    {
        base.gameObject.SetActive(true);
        ShipUnlockPanel SUP = UIManager.ins.GetCompByName<ShipUnlockPanel>("ShipUnlockPanel");
        SUP.SetIsTutorialGuide();
        base.StartGuide(mgr);
    }

    public override void EndGuide()
    {
        base.EndGuide();
    }
    #endregion
}
