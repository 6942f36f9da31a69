/*
 * Shows one unlocked officer in a list by loading that officer's icon texture into m_Icon.
 */
using UnityEngine;
using UnityEngine.UI;
using NorneDor;

/// <summary>
/// 官调列表上的 已解锁官 的选项
/// </summary>
public class SeamanItem : MonoBehaviour {
    public RawImage m_Icon;

    public void Show(WarsOfficerInfo seamanInfo) 
    {
        m_Icon.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Officer, seamanInfo.IconID) as Texture;
    }
}
