/*
 * Shows the details of one CoatingSlectItem. Init and InitLocal copy the name, icon and property
 * bonuses from the entry's config, format the duration through SetTime, and set up DownBtn by the
 * entry's State. Lock gets a buy button, Unlock and TimeLimitUnLock get an install button, and
 * RealUseing hides it. Buying goes through a confirmation MessageBox whose ok callback sends
 * Req_BuyAppearance, while installing sends Req_ChangeAppearance directly. Every handler reads
 * price, currency and IDs from the stored entry, so Init must run before the buttons are used.
 * Close only deactivates the GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class MidCoatingPanel : MonoBehaviour
{
    public Text Name;
    public Button CloseBtn;

    public RawImage Icon;
    public Text Attribute;
    public Text LiftTimeTex;
    public Text OutofdateTime;


    public Button DownBtn;
    public Text DownBtnnum;
    public Image DownBtnBg;

    public Text UesedTex;

    public Sprite btn_Green_Bg;
    public Sprite btn_Yello_Bg;




    /// <summary>
    /// The entry being shown; its own CoatingInfo holds the config and server data, which is why
    /// the code reads CoatingInfo.CoatingInfo.
    /// </summary>
    public CoatingSlectItem CoatingInfo;

    /// <summary>
    /// Reads the name from CoatingInfo, so it must run after that is set. It clears DownBtn's
    /// handler, leaving the State switch in Init to bind the right one.
    /// </summary>
    void ResetData()
    {
        DownBtnBg.gameObject.SetActive(true);
        Name.text = "<size=42>" + CoatingInfo.CoatingInfo.AppearanceCfgInfo.Name + "</size>";
        Attribute.text = string.Empty;
        OutofdateTime.text = string.Empty;
        DownBtn.gameObject.SetActive(true);
        UGUIListener.Get(DownBtn.gameObject).onClick = null;
        UesedTex.text = string.Empty;
        LiftTimeTex.text = string.Empty;
    }

    /// <summary>
    /// These bindings last only until the first ResetData, which clears DownBtn's handler.
    /// </summary>
    void Awake()
    {
        UGUIListener.Get(CloseBtn.gameObject).onClick = Close;
        UGUIListener.Get(DownBtn.gameObject).onClick = BugCoating;
    }

    void OnDestroy()
    {
        UGUIListener.Get(CloseBtn.gameObject).onClick = null;
        UGUIListener.Get(DownBtn.gameObject).onClick = null;
       
    }

    void Close(GameObject Obj)
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Local version: the duration comes from the config UseTime, and DownBtn is always hidden, so
    /// nothing can be bought or installed from here.
    /// </summary>
    public void InitLocal(CoatingSlectItem Obj)
    {
        CoatingInfo = Obj;

        Icon.texture = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, Obj.CoatingInfo.AppearanceCfgInfo.Icon) as Texture;


        ResetData();

        List<int> TypeList = Obj.CoatingInfo.AppearanceCfgInfo.PropertyType;
        List<int> ValueList = Obj.CoatingInfo.AppearanceCfgInfo.PropertyValue;

        // PropertyType and PropertyValue are read in parallel, so PropertyValue needs at least as
        // many entries. Negative values already carry their minus sign and others get a plus: 5
        // shows as +5%, and -3 as -3%.
        for (int i = 0; i < TypeList.Count; i++)
        {
            NorneDor.WarsPropertyCfg tempCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, TypeList[i]);

            if (ValueList[i] < 0)
            {
                Attribute.text = Attribute.text + string.Format("{0}   {1}%\n", tempCfg.PropertyName, ValueList[i]);
            }
            else
            {
                Attribute.text = Attribute.text + string.Format("{0}   +{1}%\n", tempCfg.PropertyName, ValueList[i]);
            }
           
        }


        SetTime(Obj.CoatingInfo.AppearanceCfgInfo.UseTime);


        DownBtn.gameObject.SetActive(false);
        // The default entry replaces the duration text with the permanent label.
        if (Obj.IsDefault)
        {
            LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15005] + "：{0}</size></color>", "<color=#6ac0e0><size=36>" + Wars_Values.stringsDic[15000] + "</size></color>");
        }

    }

    /// <summary>
    /// Server-aware version: both the duration and the button depend on ownership and State.
    /// </summary>
    public void Init(CoatingSlectItem Obj )
    {
        CoatingInfo = Obj;

        Icon.texture = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, Obj.CoatingInfo.AppearanceCfgInfo.Icon) as Texture;


        ResetData();

        List<int> TypeList = Obj.CoatingInfo.AppearanceCfgInfo.PropertyType;
        List<int> ValueList = Obj.CoatingInfo.AppearanceCfgInfo.PropertyValue;

        for (int i = 0; i < TypeList.Count; i++)
        {
            NorneDor.WarsPropertyCfg tempCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, TypeList[i]);

            if (ValueList[i] < 0)
            {
                Attribute.text = Attribute.text + string.Format("{0}   {1}%\n", tempCfg.PropertyName, ValueList[i]);
            }
            else
            {
                Attribute.text = Attribute.text + string.Format("{0}   +{1}%\n", tempCfg.PropertyName, ValueList[i]);
            }
            
        }

        // Owned entries pass IsUnlock true. A negative expireTime goes to the permanent branch of
        // SetTime. Otherwise SetTime shows the seconds last written into LiftTime by the entry's
        // alarm tick.
        if (Obj.CoatingInfo.AppearenceInfoServer != null)
        {
            if(Obj.CoatingInfo.AppearenceInfoServer.expireTime < 0)
            {
                SetTime(Obj.CoatingInfo.AppearenceInfoServer.expireTime, true);
            }
            else
            {
                SetTime(Obj.LiftTime, true);
            }
           
           
        }
        else
        {
            // Not owned: shows the full duration from config.
            SetTime(Obj.CoatingInfo.AppearanceCfgInfo.UseTime);
        }


        // States without a case here, such as Preview, keep the button visible with no handler,
        // because ResetData cleared it.
        switch (Obj.State)
        {
            case CoatingPanel.State.Lock:
                
                // Lock buys through the confirmation dialog. Both currencies use the green
                // background and differ only in sprite and price.
                UGUIListener.Get(DownBtn.gameObject).onClick = BugCoating;
                switch (Obj.UsedMoneyType)
                {
                    case CoatingSlectItem.MoneyType.Gold:

                        DownBtn.GetComponent<Image>().sprite = btn_Green_Bg ;
                        DownBtnBg.sprite = Obj.Gold;
                        DownBtnnum.text = "<color=#ffffff><size=42>" + Obj.CoatingInfo.AppearanceCfgInfo.GoldPrice.ToString() + "</size></color>";

                        break;
                    case CoatingSlectItem.MoneyType.Sliver:


                        DownBtn.GetComponent<Image>().sprite = btn_Green_Bg;
                        DownBtnBg.sprite = Obj.Sliver;

                        DownBtnnum.text = "<color=#ffffff><size=42>" + Obj.CoatingInfo.AppearanceCfgInfo.NormalPrice.ToString() + "</size></color>";

                        break;
                    case CoatingSlectItem.MoneyType.NotBuy:


                        // Hiding the button here means BugCoating is only reached for priced
                        // entries.
                        DownBtn.gameObject.SetActive(false);
                        break;
                }

                break;

            case CoatingPanel.State.Preview:
             
                break;
            case CoatingPanel.State.RealUseing:


                DownBtn.gameObject.SetActive(false);
                UesedTex.text = "<color=#6ac0e0><size=48>" + Wars_Values.stringsDic[15001] + "</size></color>";

                break;



            case CoatingPanel.State.Unlock:
            case CoatingPanel.State.TimeLimitUnLock:
            

                // Owned but not in use: the yellow button installs, and the currency icon and
                // price are hidden.
                UGUIListener.Get(DownBtn.gameObject).onClick = InstallCoating;

                DownBtn.GetComponent<Image>().sprite = btn_Yello_Bg;

                DownBtnBg.gameObject.SetActive(false);
                DownBtnnum.text = string.Empty;
                UesedTex.text = "<color=#ffffff><size=40>" + Wars_Values.stringsDic[415] + "</size></color>";
                
                break;



        }


        if (Obj.IsDefault)
        {
            LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15005] + "：{0}</size></color>", "<color=#6ac0e0><size=36>" + Wars_Values.stringsDic[15000] + "</size></color>");
        }

        
        
    }

    /// <summary>
    /// Uses one of two formats. With IsUnlock, expireTime is seconds remaining and only the largest
    /// unit is shown. Without it, expireTime is a configured duration shown as days.hours, hours or
    /// minutes. A negative value selects the permanent label in both cases. A string key missing
    /// from TryGetValue leaves null, which concatenates as empty text.
    /// </summary>
    private void SetTime(int expireTime,bool IsUnlock = false)
    {


        string ukok;
        string EndSTr;

        if (IsUnlock)
        {
            if (expireTime >= 0)//时限解锁
            {
               

                //判断秒数是否超过0
                double timeend =0;

                timeend = expireTime;

                Wars_Values.stringsDic.TryGetValue(15012, out EndSTr);
                

                // Hour counts total hours but is used only when Day is 0. So 90000 s shows 1 day,
                // 7200 s shows 2 hours, and 1800 s falls through to the branch below.
                int Day = (int)(timeend / (24 * 3600));
                int Hour = (int)(timeend / 3600);

                if (Day > 0)
                {
                    Wars_Values.stringsDic.TryGetValue(2115, out ukok);
                    // EndSTr serves as the format pattern; the coloured value fills its {0}
                    // placeholder if it has one.
                    LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + EndSTr + "</size></color>", "<color=#6ac0e0><size=36>" + Day + ukok + "</size></color>");
                }
                else if (Hour > 0)
                {
                    Wars_Values.stringsDic.TryGetValue(2218, out ukok);
                    LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + EndSTr + "</size></color>", "<color=#6ac0e0><size=36>" + Hour + ukok + "</size></color>");
                }
                else
                {
                    // Under an hour but positive shows the value 1 with the hour unit; zero or
                    // less shows the 2219 string alone.
                    if (timeend > 0)
                    {
                        Wars_Values.stringsDic.TryGetValue(2218, out ukok);
                        LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + EndSTr + "</size></color>", "<color=#6ac0e0><size=36>" + Wars_Values.stringsDic[2220] + "1" + ukok + "</size></color>");
                    }
                    else
                    {
                        Wars_Values.stringsDic.TryGetValue(2219, out ukok);
                        LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + EndSTr + "</size></color>", "<color=#6ac0e0><size=36>" + ukok + "</size></color>");
                    }
                    
                }


                Wars_Values.stringsDic.TryGetValue(2219, out ukok);

                // The absolute expiry comes from the entry's Expiretime timestamp rather than
                // expireTime, and is shown in local time as yyyy-MM-dd HH:mm:ss.
                System.DateTime tempTime = GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset(CoatingInfo.Expiretime);

                OutofdateTime.text = "<color=#b1b1b2><size=28>" + tempTime.ToString("yyyy-MM-dd HH:mm:ss") + ukok + "</size></color>";
                


            }
            else//永久解锁
            {
                Wars_Values.stringsDic.TryGetValue(15000, out ukok);
                Wars_Values.stringsDic.TryGetValue(15005, out EndSTr);
                LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + EndSTr + "：{0}</size></color>", "<color=#6ac0e0><size=36>" + ukok + "</size></color>");

            }
        }
        else
        {
            if (expireTime >= 0)//时限解锁
            {
                int timeend = expireTime;

                // For example, 129600 s gives day 1 with remainder 43200, so hour is 12 and the
                // text is 1.12. 86400 s gives just 1, and 7200 s gives 2 hours.
                int day = timeend / (24 * 3600);
                int Lestday = timeend % (24 * 3600);
                int hour = Lestday / 3600;
             

                Wars_Values.stringsDic.TryGetValue(15005, out EndSTr);

                if (day > 0)
                {
                    if(hour> 0)
                    {
                        LiftTimeTex.text = "<color=#c8d7de><size=32>" + EndSTr + ":<color=#6ac0e0><size=36>" + day + "." + hour + Wars_Values.stringsDic[1042] + "</size></color></size></color>";
                    }
                    else
                    {
                        LiftTimeTex.text = "<color=#c8d7de><size=32>" + EndSTr + ":<color=#6ac0e0><size=36>" + day + Wars_Values.stringsDic[1042] + "</size></color></size></color>";
                    }
                }
                else if (hour > 0)
                {
                   
                    LiftTimeTex.text = "<color=#c8d7de><size=32>" + EndSTr + ":<color=#6ac0e0><size=36>" + hour + Wars_Values.stringsDic[1043] + "</size></color></size></color>";
                }
                else
                {
                    
                    // hour is reused to hold the minutes within the hour: 1500 s gives 25.
                    hour = Lestday % 3600;
                    hour = hour / 60;
                    LiftTimeTex.text = "<color=#c8d7de><size=32>" + EndSTr + ":<color=#6ac0e0><size=36>" + hour + Wars_Values.stringsDic[811] + "</size></color></size></color>";

                }



            }
            else//永久解锁
            {
                Wars_Values.stringsDic.TryGetValue(15000, out ukok);
                Wars_Values.stringsDic.TryGetValue(15005, out EndSTr);
                LiftTimeTex.text = string.Format("<color=#c8d7de><size=32>" + EndSTr + "：{0}</size></color>", "<color=#6ac0e0><size=36>" + ukok + "</size></color>");

            }
           
        


        
        }

    }

    /// <summary>
    /// Builds the confirmation text from string 15011 with the price and currency name that match
    /// UsedMoneyType; confirming calls BuyCallBack.
    /// </summary>
    void BugCoating( GameObject Obj)
    {
        MessageBoxInfo confirm = new MessageBoxInfo();
        confirm.titleStrId = 4511;
        switch (CoatingInfo.UsedMoneyType)
        {
            case CoatingSlectItem.MoneyType.Gold:                
                confirm.contentStr = string.Format(Wars_Values.stringsDic[15011], CoatingInfo.CoatingInfo.AppearanceCfgInfo.GoldPrice, Wars_Values.stringsDic[701], Wars_Values.stringsDic[2208]);
                break;
            case CoatingSlectItem.MoneyType.Sliver:              
                confirm.contentStr = string.Format(Wars_Values.stringsDic[15011], CoatingInfo.CoatingInfo.AppearanceCfgInfo.NormalPrice, Wars_Values.stringsDic[10217], Wars_Values.stringsDic[2208]);
                break;
          

        }

        confirm.isShowCancel = true;
        confirm.isShowTitle = true;
        confirm.okDelegate = BuyCallBack;
        MessageBox.Show(confirm);
    }

    /// <summary>
    /// Sends the purchase for the selected dock. moneyType is 1 for Gold and 2 for Sliver, and
    /// NotBuy also maps to 1.
    /// </summary>
    bool BuyCallBack()
    {
        MsgClass.Req_BuyAppearance msg = new MsgClass.Req_BuyAppearance();
        msg.dockID = Wars_Values.p_data.GetDockSelected();
        msg.appearanceID = CoatingInfo.CoatingInfo.AppearanceCfgInfo.AppearanceID;
        switch (CoatingInfo.UsedMoneyType)
        {
            case CoatingSlectItem.MoneyType.Gold:

                msg.moneyType = 1;

                break;
            case CoatingSlectItem.MoneyType.Sliver:
           
                msg.moneyType = 2;
                break;
            case CoatingSlectItem.MoneyType.NotBuy:
              
                msg.moneyType = 1;
                break;

        }
        NetManager.Send(msg, CToSEventCode.ReqBuyAppearance, null);
        return false;
    }

    /// <summary>
    /// The default entry is sent as appearanceID -1, with appearanceType chosen by the data's
    /// _CoatingType: 14 for Coating, 15 for Flag. Any other entry sends its own AppearanceID and
    /// leaves appearanceType unset.
    /// </summary>
    void InstallCoating(GameObject Obj)
    {
        MsgClass.Req_ChangeAppearance msg = new MsgClass.Req_ChangeAppearance();
        msg.dockID = Wars_Values.p_data.GetDockSelected();
        if (CoatingInfo.IsDefault)
        {
            msg.appearanceID = -1;

            switch (CoatingInfo.CoatingInfo._CoatingType)
            {
                case CoatingPanel.CoatingType.Coating:

                    msg.appearanceType = 14;

                    break;
                case CoatingPanel.CoatingType.Flag:

                    msg.appearanceType = 15;

                    break;

            }
        }
        else
        {
            msg.appearanceID = CoatingInfo.CoatingInfo.AppearanceCfgInfo.AppearanceID;
        }
        
        NetManager.Send(msg, CToSEventCode.ReqChangeAppearance, null);
    }

    /// <summary>
    /// Broadcasts the entry through the InstallCoating event instead of sending a request to the
    /// server.
    /// </summary>
    void InstallCoatingLocal(GameObject Obj)
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.InstallCoating, CoatingInfo);
       
    }

}
