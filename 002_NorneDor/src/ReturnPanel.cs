using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The top bar with a title and a return button shown over a full-screen panel opened from the main
/// menu. The panel registers itself with SetOpenTypeAndOpen; the return button (or OnCloseEvent)
/// hides that panel and this bar and shows the main menu again.
/// </summary>
public class ReturnPanel : BaseUIClass
{
    public enum OpenPanelType
    {
        None,
        ShipDetail,
        ShipPart,
        Mail,
        Inventory,
        Tasks,
        Activity,
    }

    public Text m_TitleText;
    public GameObject m_ReturnBtn;

    private OpenPanelType m_OpenType = OpenPanelType.None;
    private BaseUIClass m_OpenPanel;

    void Awake()
    {
        if (m_ReturnBtn != null)
        {
            UGUIListener.Get(m_ReturnBtn).onClick = OnClickReturn;
        }
    }

    public void SetOpenTypeAndOpen(OpenPanelType type, BaseUIClass panel)
    {
        m_OpenType = type;
        m_OpenPanel = panel;
        SetVisible(true);
    }

    public void SetTitle(string title)
    {
        if (m_TitleText != null)
        {
            m_TitleText.text = title;
        }
    }

    /// <summary>
    /// Closes the panel that opened this bar, then the bar, and returns to the main menu.
    /// </summary>
    public void OnCloseEvent()
    {
        BaseUIClass panel = m_OpenPanel;
        m_OpenPanel = null;
        m_OpenType = OpenPanelType.None;
        if (panel != null)
        {
            panel.SetVisible(false);
        }
        SetVisible(false);
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
    }

    private void OnClickReturn(GameObject obj)
    {
        OnCloseEvent();
    }
}
