/*
 * Shows the player profile, filled from Wars_Values.p_data each time it opens: level badge, name,
 * experience bar, join date, win chart, VIP status and one statistics row. Click handlers are
 * bound in InitUserInfoPanel and cleared in Reset, which also hides the panel and asks
 * MainMenuPanel to refresh its name text. The edit button opens ChangeNamePanel; a successful
 * rename there shows this panel again, so the name label is refilled. The open and close paths
 * call the CommonFunc PvP-time checks as a pair.
 */
using UnityEngine;
using UnityEngine.UI;
using NorneDor;

public class UserInfoPanel : BaseUIClass
{

    #region Inspector widget parameter
    //玩家等級圖片 
    public RawImage Level_Image;
    //顯示玩家等級文字
    public Text Level_Text;
    //顯示艦隊名稱標題
    public Text FleetName_Text;
    //顯示玩家名稱
    public Text PlayerName_Text;
    //改名編輯按鈕
    public GameObject PlayerEditBut;
    //經驗條
    public Slider Exp_Slider;
    //顯示經驗值的文字
    public Text Exp_Text;
    //顯示建立時間
    public Text CreateTime_Text;
    //圖表控制
    public UserInfo_ChartCtrl ChartCtrl;
    //統計資訊母物件
    public Transform StatisticItemParent;
    //背景按鈕
    public GameObject BgObj;
    //VIP有效時顯示
    public GameObject VIP_Yes;
    //VIP無效時顯示
    public GameObject VIP_Not;
    //VIP剩餘時間
    public Text LeftTimeText;
    //VIP到期時間
    public Text ExpireTimeText;
    //购买VIP按钮
    public GameObject BuyVipBtn;
    //按钮购买文字
    public GameObject BuyText;
    //关闭按钮
    public GameObject CloseBtn;

    #endregion

    /// <summary>
    /// Hiding goes through Reset, which both unbinds the handlers and deactivates the object.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {

        if (isVisible)
        {
            InitUserInfoPanel();
        }
        else
        {
            Reset();
        }
	}

    //初始化玩家個人資訊面板
    private void InitUserInfoPanel()
    {
        gameObject.SetActive(true);
        SetLevelImageAndText(Wars_Values.p_data.p_level);
        FleetName_Text.text = Wars_Values.stringsDic[5603];
        PlayerName_Text.text = Wars_Values.p_data.playerName;
        // Handlers are set with assignment on every open, so reopening replaces them rather than
        // stacking copies.
        UGUIListener.Get(PlayerEditBut).onClick = OnPlayerNameEditButClick;
        SetPlayerExp();
        SetPlayerCreateTime();
        int victory = Wars_Values.p_data.win;
        // The total counts draws (duce) as well as wins and losses. The chart handles a total of
        // zero.
        int total = Wars_Values.p_data.win + Wars_Values.p_data.loss + Wars_Values.p_data.duce;
        ChartCtrl.SetUserInfoChart(victory, total);
        SetVIPItem();
        UGUIListener.Get(BuyVipBtn).onClick = OnBuyVIPBtnClickEvent;
        SetStatictisItems();
        UGUIListener.Get(BgObj).onClick = OnCloseEvent;
        UGUIListener.Get(CloseBtn).onClick = OnCloseEvent;

        Singleton<CommonFunc>.Instance.CheckPvpTimeAtOpen();
    }

    private void Reset()
    {
        UGUIListener.Get(PlayerEditBut).onClick = null;
        UGUIListener.Get(BgObj).onClick = null;
        UGUIListener.Get(CloseBtn).onClick = null;
        UGUIListener.Get(BuyVipBtn).onClick = null;
        gameObject.SetActive(false);
        Singleton<CommonFunc>.Instance.CheckPvpTimeAtClose(false);

        // The name refresh is skipped when no MainMenuPanel is registered.
        if (UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel") != null)
        {
            UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").RefreshPlayerNameText();
        }
    }

    #region 事件回調
    /// <summary>
    /// Closes this panel and the main menu before GameStorePanel.Init runs, so the store is the
    /// only one of these three left up.
    /// </summary>
    private void OnBuyVIPBtnClickEvent(GameObject obj)
    {
        SetVisible(false);
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").SetVisible(false);
        UIManager.ins.GetCompByName<GameStorePanel>("GameStorePanel").Init(4);
    }

    private void OnCloseEvent(GameObject ob)
    {
        Reset();
    }

    //玩家名稱編輯按鈕回調函數
    private void OnPlayerNameEditButClick(GameObject ob)
    {
        UIManager.ins.GetCompByName<ChangeNamePanel>("ChangeNamePanel").SetVisible(true);
    }
    #endregion

    #region 初始化相關設定
    //設定玩家等級顯示圖片和文字
    private void SetLevelImageAndText(int playerLevel)
    {
        // Only levels 1 to 30 update the badge; any other level leaves the previous image and
        // text. Levels 1-9 use Level_Low, 10-19 Level_Middle, and 20-30 Level_Up, with 30 falling
        // into the else branch under the same name.
        if (playerLevel >= 1 && playerLevel <= 30)
        {
            string level_Name = null;

            if (playerLevel <= 9)
            {
                level_Name = "Level_Low";
            }
            else if(playerLevel <= 19)
            {
                level_Name = "Level_Middle";
            }
            else if (playerLevel <= 29)
            {
                level_Name = "Level_Up";
            }
            else
            {
                level_Name = "Level_Up";
            }
			Texture tex = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.None, level_Name) as Texture;
			Level_Image.texture = tex;
            Level_Text.text = "Lv" + playerLevel.ToString();
        }
    }

    private void SetPlayerExp()
    {
        // Below level 30, the WarsGradeCfg entry for the current level supplies the denominator;
        // 120 exp against 400 gives a slider of 0.3 and the text "120/400". At 30 the bar is full
        // and shows MAX. Any other level leaves the bar as it was.
        if(Wars_Values.p_data.p_level < 30)
        {
            int maxPlayerExp = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsGradeCfg>(CfgType.WarsGrade, Wars_Values.p_data.p_level).PlayerExp;
            float exp = (float)Wars_Values.p_data.p_exp / (float)maxPlayerExp;
            Exp_Slider.value = exp;
            Exp_Text.text = Wars_Values.p_data.p_exp + "/" + maxPlayerExp;
        }
        else if (Wars_Values.p_data.p_level == 30)
        {
            Exp_Slider.value = 1;
            Exp_Text.text = "MAX"; 
        }
    }

    //設置玩家加入遊戲日期
    private void SetPlayerCreateTime()
    {
        // createTime is a Unix timestamp, shown after string 5604 as a date only, with no time.
        System.DateTime dateTime = GamePlayUtility.UnixTimeStampToSpecificDateTime(Wars_Values.p_data.createTime);
        CreateTime_Text.text = Wars_Values.stringsDic[5604] + " " + dateTime.ToString("yyyy/MM/dd");
        
    }

    private void SetVIPItem()
    {
        //vip還有效
        if(Wars_Values.p_data.VipTime > 0)
        {
            string s;
            double timeNow = MonoSingleton<TimeSystem>.Instance.GetServerTime();
            double dt =  Wars_Values.p_data.VipTime - timeNow;
            if(dt > 0)
            {
                //一天几秒
                int day = (int)dt / (24 * 3600);
                dt = dt % (24 * 3600);
                int hour = (int)dt / 3600;
                if(day > 0)
                {
                    s = Wars_Values.stringsDic[2114];
                    s += day.ToString();
                    s += Wars_Values.stringsDic[2115];
                    if (hour > 0)
                    {
                        s += hour.ToString();
                        s += Wars_Values.stringsDic[2218];
                    }
                    ShowVIPContentType(1, s);
                }
                else if(hour > 0)
                {
                    s = Wars_Values.stringsDic[2114];
                    s += hour.ToString();
                    s += Wars_Values.stringsDic[2218];
                    ShowVIPContentType(1, s);
                }
                else
                {
                    // With less than one hour left, the text is built from fixed strings and a
                    // literal 1 rather than a computed count.
                    s = Wars_Values.stringsDic[2114];
                    s += Wars_Values.stringsDic[2220];
                    s += "1";
                    s += Wars_Values.stringsDic[2218];
                    ShowVIPContentType(1, s);
                }

            }
            else
            {
                //非VIP
                ShowVIPContentType(0, string.Empty);
            }
        }
        else
        {
            //非VIP
            ShowVIPContentType(0, string.Empty);
        }
    }

    /***********************
		vip = 0 普通會員
		vip = 1 VIP會員
		***********************/
    private void ShowVIPContentType(int vip, string leftTimeStr)
    {
        // Case 0 shows the buy button and hides the VIP details. Case 1 does the reverse and fills
        // the remaining and expiry texts. Any other value changes nothing.
        switch (vip)
        {
            case 0:
                VIP_Not.SetActive(true);
                BuyVipBtn.SetActive(true);
                BuyText.SetActive(true);
                VIP_Yes.SetActive(false);
                LeftTimeText.gameObject.SetActive(false);
                ExpireTimeText.gameObject.SetActive(false);
                break;
            case 1:
                VIP_Not.SetActive(false);
                BuyVipBtn.SetActive(false);
                BuyText.SetActive(false);
                VIP_Yes.SetActive(true);
                LeftTimeText.gameObject.SetActive(true);
                LeftTimeText.text = leftTimeStr;
                ExpireTimeText.gameObject.SetActive(true);

                string s;
                // A missing 2219 entry leaves s null, and appending null adds nothing, so only the
                // date is shown.
                Wars_Values.stringsDic.TryGetValue(2219, out s);

                System.DateTime dt = GamePlayUtility.UnixTimeStampToSpecificDateTime(Wars_Values.p_data.VipTime);
                ExpireTimeText.text = dt.ToString("yyyy-MM-dd HH:mm:ss") + s; 
                break;
        }
    }

    private void SetStatictisItems()
    {
        // Rebuilds the row on every open. Unity's Object.Destroy takes effect at the end of the
        // frame, so the old children still exist while the new one is added.
        StatisticItemParent.GetComponent<RectTransform>().anchoredPosition = new Vector2(2.0f, 0.0f);
        GameObject child = Resources.Load("Prefabs/UserInfo/StatisticalItem") as GameObject;
        //自動清空上一次wins紀錄
        foreach (Transform tf in this.StatisticItemParent)
        {
            if(tf != null)
                Object.Destroy(tf.gameObject);
        }
        int total = Wars_Values.p_data.win + Wars_Values.p_data.loss + Wars_Values.p_data.duce;
        int win = Wars_Values.p_data.win;
        int loss = Wars_Values.p_data.loss;
        int shipSunk = Wars_Values.p_data.shipSunk;
        int beSunked = Wars_Values.p_data.beSunked;
        GameObject newObj = Object.Instantiate(child) as GameObject;
        // SetParent keeps the world transform, so rotation and scale are reset afterward to sit
        // cleanly under the parent.
        newObj.transform.SetParent(StatisticItemParent);
        newObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        newObj.transform.localScale = new Vector3(1, 1, 1);

        newObj.GetComponent<StatisticItem>().SetStatisticItem(total, win, loss, shipSunk, beSunked);
        newObj.GetComponent<LayoutElement>().preferredHeight = 325;
        newObj.SetActive(true);
    }
    #endregion

}
