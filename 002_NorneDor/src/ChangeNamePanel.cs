/*
 * Runs a rename dialog for the player. Awake binds the four buttons, and SetVisible refills the
 * field with the stored name and shows the gold cost. The random button joins one first-name entry
 * with m_SecondNameAmount second-name entries from the config tables. OK first checks the typed
 * name: it must not be empty, must differ from the name shown on open, must be affordable and must
 * pass the word filter. It then sends the request through _updatePlayerName. curPlayerName carries
 * the requested name to _receiveCreateNameSuccess2, which stores it in player data and brings
 * UserInfoPanel back up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using NorneDor;

public class ChangeNamePanel : BaseUIClass
{
    #region Inspector widget parameter

    // close_but
    public GameObject CloseBut;
    // 名稱
    public InputField NameInputField;
    // 隨機名稱
    public GameObject RandNameBut;
    // 金幣數量
    public Text GoldNum;
    // cancel_but
    public GameObject CancelBut;
    // ok_but
    public GameObject OkBut;

    #endregion

    #region gamedata parameter

    // 玩家上次名稱
    private string player_lastName;

    #endregion

    #region config parameter
    /// <summary>
    /// Cost in gold, shown in the dialog and compared against p_moneyG; the server takes it and
    /// tells the new amount as a wars-info change.
    /// </summary>
    public int GoldCount = 750;

    /// <summary>
    /// How many second-name pieces OnRandNameButClick appends after the first name; at 1 the name
    /// is exactly one first part plus one second part.
    /// </summary>
    private int m_SecondNameAmount = 1;
    #endregion

    #region static parameter
    /// <summary>
    /// Static, so it is shared by every instance and outlives the panel closing. OnOkButClick sets
    /// it before its checks, so a rejected name also stays here until the next attempt.
    /// </summary>
    public static string curPlayerName = null;
    #endregion

    /// <summary>
    /// Both branches call Reset, so whatever the player typed is thrown away on close, and the
    /// field shows the stored name on every open.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            Reset();
            gameObject.SetActive(true);
        }
        else
        {
            Reset();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// player_lastName is the snapshot OnOkButClick compares against to reject a name that was not
    /// changed.
    /// </summary>
    private void Reset()
    {
        GoldNum.text = GoldCount.ToString();
        NameInputField.text = Wars_Values.p_data.playerName;
        player_lastName = Wars_Values.p_data.playerName;
    }

    /// <summary>
    /// Uses assignment, not +=, so each button ends up with exactly this one click handler even if
    /// Awake logic runs again.
    /// </summary>
    private void Awake()
    {
        UGUIListener.Get(CloseBut).onClick = OnCloseButClick;
        UGUIListener.Get(RandNameBut).onClick = OnRandNameButClick;
        UGUIListener.Get(CancelBut).onClick = OnCancelButClick;
        UGUIListener.Get(OkBut).onClick = OnOkButClick;
        
    }

    private void OnDestroy()
    {
        UGUIListener.Get(CloseBut).onClick = null;
        UGUIListener.Get(RandNameBut).onClick = null;
        UGUIListener.Get(CancelBut).onClick = null;
        UGUIListener.Get(OkBut).onClick = null;
    }

    #region Network
    /// <summary>
    /// The name goes into p_data before UserInfoPanel is shown, because its InitUserInfoPanel
    /// copies p_data.playerName into its label.
    /// </summary>
    private void _receiveCreateNameSuccess2(SessionData sd)
    {
        Wars_Values.p_data.playerName = curPlayerName;
        UserInfoPanel userInfoPanel = UIManager.ins.GetCompByName<UserInfoPanel>("UserInfoPanel");
        userInfoPanel.SetVisible(true);
        SetVisible(false);
    }

    /// <summary>
    /// Reopening through SetVisible also runs Reset, so the field goes back to the stored name
    /// rather than the rejected one.
    /// </summary>
    private void _receiveCreateNameError2(SessionData sd)
    {
        SetVisible(true);
    }

    #endregion

    private void OnCloseButClick(GameObject ob)
    {
        SetVisible(false);
    }

    #region Rand name
    /// <summary>
    /// Unity's integer Random.Range excludes its max, so a table of 40 entries yields a key from 1
    /// to 40. This works only if the keys run contiguously from 1. A missing key, or an empty table
    /// (Range(1,1) returns 1), returns early and leaves the field unchanged.
    /// </summary>
    private void OnRandNameButClick(GameObject ob)
    {
        Dictionary<int, FirstNameCfg> firstNameCfgs =
                Singleton<CfgMgr>.Instance.GetUniqueDic<FirstNameCfg>(CfgType.FirstName);
        int unique_id = Random.Range(1, firstNameCfgs.Count + 1);
        //檢查指定key是否存在
        string nickname = string.Empty;
        if(firstNameCfgs.ContainsKey(unique_id))
        {
            nickname = firstNameCfgs[unique_id].FirstName;
            firstNameCfgs = null;
        }
        else //傳回錯誤
        {
            firstNameCfgs = null;
            return;
        }

        //規定唯一等於1，不隨機
        for(int i = 0; i < m_SecondNameAmount; i++)
        {
            nickname += RandomSecondName();
        }
        NameInputField.text = nickname;
    }

    /// <summary>
    /// Draws a key from 1 to Count the same way. It returns an empty string when the key is absent,
    /// so the caller's concatenation adds nothing instead of failing.
    /// </summary>
    private string RandomSecondName()
    {
        Dictionary<int, SecondNameCfg> cfg =
                Singleton<CfgMgr>.Instance.GetUniqueDic<SecondNameCfg>(CfgType.SecondName);
        int unique_id = Random.Range(1, cfg.Count + 1);
        string second = string.Empty;
        if (cfg.ContainsKey(unique_id))
        {
            second = cfg[unique_id].SecondName;
            cfg = null;
            return second;
        }
        else //傳回錯誤
        {
            cfg = null;
            return string.Empty;
        }
    }
    #endregion

    private void OnCancelButClick(GameObject ob)
    {
        SetVisible(false);
    }

    /// <summary>
    /// 确定被点击
    /// 检查名称后支付金币改名
    /// </summary>
    /// <param name="ob"></param>
    private void OnOkButClick(GameObject ob)
    {
        // 检查input field name是否有效
        curPlayerName = NameInputField.text;
        // The checks run in a fixed order: empty, unchanged, gold, then word filter. Only the
        // filter failure also clears the input field.
        if (curPlayerName.Equals(string.Empty))
        {
            // toast name是空, 并return
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(5616);
            return;
        }
        if (curPlayerName.Equals(player_lastName))
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(5617);
            return;
        }
        // A balance exactly equal to GoldCount passes; for example, 750 against 750 is not less,
        // so the request goes ahead.
        if (Wars_Values.p_data.p_moneyG < GoldCount)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(5618);
            return;
        }

        //Banned word할때
        string word = null;
        // BadWorldsFilter returning false means the name is rejected; the out word it fills is not
        // used here.
        if (!GamePlayUtility.BadWorldsFilter(curPlayerName, out word))
        {
            NameInputField.text = string.Empty;
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(5619);
            return;
        }


        _updatePlayerName(curPlayerName);
    }

    /// <summary>
    /// Shows the panel, including the Reset refill, and always returns true.
    /// </summary>
    private bool ShowChangeNamePanel()
    {
        SetVisible(true);
        return true;
    }

    /// <summary>
    /// 通知serve顯示新創成的名字。
    /// </summary>
    /// <param name="name"></param>
    private void _updatePlayerName(string name)
    {
        try
        {
            MsgClass.Req_UpdatePlayerName msg = new MsgClass.Req_UpdatePlayerName();
            msg.playerName = name;
            // A null callback means no reply is handled from this call itself; the outcome arrives
            // only through the receive methods above.
            NetManager.Send(msg, CToSEventCode.C2S_UpdPlayerName, null);    //這訊息没有callback。
        }
        catch (System.Exception ex) { throw ex; }
    }

}
