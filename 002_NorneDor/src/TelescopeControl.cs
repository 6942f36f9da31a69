/*
 * Toggles the battle camera between two zoom levels when this UI object is clicked. The zoom in
 * effect when leaving a state is saved and restored the next time that state is entered. The
 * static _ins lets other code close or toggle the telescope through the latest awakened instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TelescopeControl : MonoBehaviour
{
    public BattleCamera m_BattleCam;
    public float m_OpenValue = 1.0f;
    public float m_ExpandValue = 1.0f;
    public float m_ShrinkValue = 0.5f;

    private GameObject m_CurObj;
    private bool m_IsOpened;
    public float m_CloseValue;

    /// <summary>
    /// Cleared on destroy only if it still points at this instance.
    /// </summary>
    private static TelescopeControl _ins = null;

    void Awake()
    {
        _ins = this;
        m_CurObj = gameObject;
        UGUIListener.Get(m_CurObj).onClick += OnClickTelescope;
    }

    void OnDestroy()
    {
        UGUIListener.Get(m_CurObj).onClick -= OnClickTelescope;

        if (_ins == this)
            _ins = null;
    }

    /// <summary>
    /// Forces the closed state. The open zoom is reset to 1 for the next opening, and m_CloseValue
    /// is restored.
    /// </summary>
    public void SetCLoseTelescope()
    {
        m_IsOpened = false;
        m_BattleCam.zoomValue = 1;
        m_OpenValue = m_BattleCam.zoomValue;
        m_BattleCam.zoomValue = m_CloseValue;
        m_BattleCam.IsCamtoNear = m_IsOpened;
    }

    private void OnClickTelescope(GameObject obj)
    {
        // Clicks do nothing while the observed ship is sunk.
        if(NFLSceneManager.observer != null && NFLSceneManager.observer.sunk)
        {
            return;
        }
        m_IsOpened = !m_IsOpened;
        if (m_IsOpened)
        {
            // Opening saves the current zoom as the close level. Closing saves it as the open
            // level.
            m_CloseValue = m_BattleCam.zoomValue;
            m_BattleCam.zoomValue = m_OpenValue;
        }
        else
        {
            m_OpenValue = m_BattleCam.zoomValue;
            m_BattleCam.zoomValue = m_CloseValue;
        }
        m_BattleCam.IsCamtoNear = m_IsOpened;
    }

    public void SetUIonTop()
    {
        RectTransform tempRectTrans = m_CurObj.transform as RectTransform;
        // Moves the object to the first sibling position.
        tempRectTrans.SetAsFirstSibling();
    }


    static public void SetTelescopeZoom()
    {
        if (_ins == null)
            return;
        _ins.SetCLoseTelescope();
    }

    static public void PCTelescopeZoom()
    {
        if (_ins == null)
            return;
        // The handler ignores its argument, so null is passed.
        _ins.OnClickTelescope(null);
    }
}
