using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The settings panel of the battle scene (UI object "BattleSettingPanel"), opened by ExitBattle.
/// It holds the hit point assist switch (PlayerPrefs "HitPointAssist", read by Wars_SceneManage
/// when the next battle starts) and the leave button: leaving asks the server to take the player
/// out of the battle, after a confirmation while the player's ship is still afloat, when leaving
/// is forced (isForce 1); the player's ship already sunk (_receiveWreck) leaves without it.
/// </summary>
public class BattleSettingPanel : BaseUIClass
{
    public Toggle m_HitPointAssistToggle;
    public GameObject m_LeaveBtn;
    public GameObject m_ReturnBtn;
    public int m_LeaveConfirmStrId = -1;

    private bool _isWreck;

    void Awake()
    {
        m_HitPointAssistToggle.onValueChanged.AddListener(OnHitPointAssistChanged);
        UGUIListener.Get(m_LeaveBtn).onClick = OnClickLeaveBtn;
        UGUIListener.Get(m_ReturnBtn).onClick = OnClickReturnBtn;
    }

    void OnDestroy()
    {
        m_HitPointAssistToggle.onValueChanged.RemoveListener(OnHitPointAssistChanged);
        UGUIListener.Get(m_LeaveBtn).onClick = null;
        UGUIListener.Get(m_ReturnBtn).onClick = null;
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            m_HitPointAssistToggle.isOn = PlayerPrefs.GetInt("HitPointAssist") == 1;
        }
    }

    /// <summary>
    /// The player's ship is told sunk (when joining a battle in which it already is).
    /// </summary>
    public void _receiveWreck()
    {
        _isWreck = true;
    }

    private bool IsPlayerSunk()
    {
        if (NFLSceneManager.player != null)
        {
            return NFLSceneManager.player.sunk;
        }
        return _isWreck;
    }

    private void OnHitPointAssistChanged(bool isOn)
    {
        PlayerPrefs.SetInt("HitPointAssist", isOn ? 1 : 0);
        PlayerPrefs.Save();
    }

    private void OnClickLeaveBtn(GameObject obj)
    {
        if (IsPlayerSunk())
        {
            LeaveBattle(0);
            return;
        }
        MessageBox.Show(new MessageBoxInfo()
        {
            contentStrId = m_LeaveConfirmStrId,
            isShowCancel = true,
            okDelegate = OnLeaveConfirmed,
        });
    }

    private bool OnLeaveConfirmed()
    {
        LeaveBattle(1);
        return true;
    }

    private void LeaveBattle(int isForce)
    {
        if (Wars_SceneManage._ins == null)
            return;
        Wars_SceneManage._ins.RequestLeaveBattle(isForce);
        SetVisible(false);
    }

    private void OnClickReturnBtn(GameObject obj)
    {
        SetVisible(false);
    }
}
