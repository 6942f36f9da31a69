/*
 * Drives one entry in the appearance list. Init derives a MoneyType from the two config prices and
 * a CoatingPanel.State from the server record, BitFlag and the ID in use, then initmonery turns
 * that state into price or status text. InitLocal is a reduced path with no prices or alarms. For
 * a time-limited entry Init registers a per-second TimeSystem alarm and records its id in
 * CoatingPanel's ClickIDList, and ClearClock undoes both. Clicks, threshold crossings and the
 * in-use entry are broadcast through MesgerEvent with the entry itself as payload.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
public class CoatingSlectItem : MonoBehaviour
{
    /// <summary>
    /// Currency used for the shown price and for the buy request; Init picks it from the config
    /// prices, where -1 means not sold in that currency.
    /// </summary>
    public enum MoneyType
    {
        Gold = 0,
        Sliver,
        NotBuy, 
    }

    public Sprite Gold;
    public Sprite Sliver;


    public RawImage Icon;
    public Text MoneyNum;
    public Image MoneyIcon;
    public MoneyType UsedMoneyType;
    public CoatingPanel.CoatingorFlagDate CoatingInfo;
    /// <summary>
    /// Init can write this twice: first from ownership, then RealUseing when this entry is the one
    /// in use.
    /// </summary>
    public CoatingPanel.State State;
    /// <summary>
    /// Set only when there is no server record and BitFlag is 1. Init resets it first; InitLocal
    /// does not.
    /// </summary>
    public bool IsDefault = false;

    public GameObject SmallBg;

    private TimeSystem.AlarmClock _clock;
    /// <summary>
    /// Remaining whole seconds, written on each alarm tick by CacuLateLiftTime;
    /// MidCoatingPanel.Init displays it for time-limited entries.
    /// </summary>
    public int LiftTime;

    /// <summary>
    /// These make each threshold broadcast in CacuLateLiftTime fire at most once per Init.
    /// </summary>
    private bool IsChangeDay = false;
    private bool IsChangeHour = false;
    public bool IsOverTimeType = false;
    public Text UsedState;

    public enum ClickState
    {
        NotClick = 0,
        Click
    }

    /// <summary>
    /// Read at the end of initmonery: NotClick auto-selects the in-use entry, and Click
    /// rebroadcasts as a flash.
    /// </summary>
    public ClickState m_ClickStae;

    /// <summary>
    /// -1 means no alarm is registered; both clear methods test it and reset it, so a second call
    /// does nothing.
    /// </summary>
    private int m_Clockid = -1;
    //需要上传到列表Panel,在重新加载时要清除


    public int Expiretime=0;

    /// <summary>
    /// Each call resets flags, texts and any old alarm, so the same entry can be refilled with
    /// other data. IsFlash only reaches initmonery, where true stops the in-use entry from
    /// broadcasting a click.
    /// </summary>
    public void Init(CoatingPanel.CoatingorFlagDate Iteminfo, int ID, bool IsFlash=false)
    {
        UGUIListener.Get(this.gameObject).onClick = ClickItem;

        CoatingInfo = Iteminfo;

        IsChangeDay = false;
        IsChangeHour = false;
   
        IsDefault = false;
        Expiretime = 0;
        IsOverTimeType = false;
        UsedState.text = string.Empty;


  
        MoneyNum.text = string.Empty;

        Icon.texture = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, Iteminfo.AppearanceCfgInfo.Icon) as Texture;
      

        // This must come before a new alarm is added; otherwise the old id would be overwritten
        // while still registered in TimeSystem and in the panel list.
        ClearClock();


        // A gold price always wins: 50 and 2000 give Gold, -1 and 2000 give Sliver, and -1 and -1
        // give NotBuy.
        if(Iteminfo.AppearanceCfgInfo.GoldPrice != -1 && Iteminfo.AppearanceCfgInfo.NormalPrice != -1)
        {
            UsedMoneyType = MoneyType.Gold;
        }
        else if(Iteminfo.AppearanceCfgInfo.GoldPrice != -1 && Iteminfo.AppearanceCfgInfo.NormalPrice == -1)
        {
            UsedMoneyType = MoneyType.Gold;
        }
        else if(Iteminfo.AppearanceCfgInfo.GoldPrice == -1 && Iteminfo.AppearanceCfgInfo.NormalPrice != -1)
        {
            UsedMoneyType = MoneyType.Sliver;
        }
        else if(Iteminfo.AppearanceCfgInfo.GoldPrice == -1 && Iteminfo.AppearanceCfgInfo.NormalPrice == -1)
        {
            UsedMoneyType = MoneyType.NotBuy;
        }



        if(Iteminfo.AppearenceInfoServer != null)
        {
           
         
            // A server record means the entry is owned. A negative expireTime marks a permanent
            // unlock; zero or more marks a time-limited one.
            if (Iteminfo.AppearenceInfoServer.expireTime < 0)
            {
                State = CoatingPanel.State.Unlock;
            }
            else
            {
                State = CoatingPanel.State.TimeLimitUnLock;
                Expiretime = (int)(Iteminfo.AppearenceInfoServer.expireTime + 0.5);
                _clock = new TimeSystem.AlarmClock();
                _clock.TickType = TimeSystem.AlarmClock.AlarmTickType.BySec;
                // Seconds left until expiry, truncated: expiry 10000.0 at server time 6400.0 gives
                // 3600.
                int time = (int)(Iteminfo.AppearenceInfoServer.expireTime - MonoSingleton<TimeSystem>.Instance.GetServerTime());
                _clock.CountSeconds = time;

                // TickCallback runs each second and drives the flash broadcasts;
                // RemoveAlarmCallback sends the expiry check to the server.
                _clock.TickCallback = this.CacuLateLiftTime;
                _clock.TimeUpCallback = this.RemoveClock;
                _clock.RemoveAlarmCallback = this.SendOverTime;

                m_Clockid = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref _clock);

                // The id is also kept in the panel's ClickIDList; ClearClock and SendOverTime
                // remove it again.
                UIManager.ins.GetCompByName<CoatingPanel>("CoatingPanel").ClickIDList.Add(m_Clockid);
            }

        }
        else
        {
            if(Iteminfo.AppearanceCfgInfo.BitFlag == 1)//标记为1 默认装备
            {
                State = CoatingPanel.State.Unlock;
                IsDefault = true;
            }
            else
            {
                State = CoatingPanel.State.Lock;
            }
          
          
        }


        int CurrentID = ID;

        // A non-negative ID names the appearance in use, so only the entry whose AppearanceID
        // matches becomes RealUseing and broadcasts that ID. A negative ID means the default entry
        // is in use, and it broadcasts -1.
        if(CurrentID >= 0)
        {
            if(CurrentID == Iteminfo.AppearanceCfgInfo.AppearanceID)
            {
                MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.SendRealShipID, CurrentID);
                State = CoatingPanel.State.RealUseing;
            }
        }
        else
        {
            if(IsDefault)
            {
                MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.SendRealShipID, -1);
                State = CoatingPanel.State.RealUseing;
            }
        }

        initmonery(State, IsFlash);      
      
    }


    /// <summary>
    /// Every entry gets State.Local except the BitFlag 1 entry. That entry becomes RealUseing and
    /// immediately broadcasts ClickSlectItemLocal, so it starts out selected.
    /// </summary>
    public void InitLocal(CoatingPanel.CoatingorFlagDate Iteminfo,int ID)
    {
        UGUIListener.Get(this.gameObject).onClick = ClickItemLocal;

        CoatingInfo = Iteminfo;

     

        UsedState.text = string.Empty;


     
        MoneyNum.text = string.Empty;
        MoneyIcon.gameObject.SetActive(false);
        Icon.texture = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, Iteminfo.AppearanceCfgInfo.Icon) as Texture;

    
        ClearClock();
   

        State = CoatingPanel.State.Local;
        UsedState.text = string.Empty;

        if (Iteminfo.AppearanceCfgInfo.BitFlag == 1)//标记为1 默认装备
        {

            IsDefault = true;
            State = CoatingPanel.State.RealUseing;
            UsedState.text = "<color=#c1c4cc><size=32>" + Wars_Values.stringsDic[15009] + "</size></color>";
            ClickItemLocal(null);

        }
       

        SmallBg.gameObject.SetActive(true);
    }//Local专属


    /// <summary>
    /// Works from the State field: a price for Lock, a status label for the owned states, then a
    /// decision whether to broadcast a click.
    /// </summary>
    public void initmonery(CoatingPanel.State m_state, bool IsFlash)
    {
        SmallBg.gameObject.SetActive(true);
        MoneyIcon.gameObject.SetActive(false);
        // The default label set here is overwritten below when State is RealUseing.
        if (IsDefault)
        {
            MoneyIcon.gameObject.SetActive(false);
            UsedState.text = "<color=#c1c4cc><size=32>" + Wars_Values.stringsDic[15009] + "</size></color>";
        }
        switch (State)
        {
            case CoatingPanel.State.Lock:
                {
                    switch (UsedMoneyType)
                    {
                        case MoneyType.Gold:
                            {
                                MoneyIcon.gameObject.SetActive(true);
                                MoneyNum.text = "<color=#f1cc6e><size=32>" + CoatingInfo.AppearanceCfgInfo.GoldPrice.ToString() + "</size></color>";
                                MoneyIcon.sprite = Gold;
                            }
                            break;
                        case MoneyType.Sliver:
                            {
                                MoneyIcon.gameObject.SetActive(true);
                                MoneyNum.text = "<color=#c1c4cc><size=32>" + CoatingInfo.AppearanceCfgInfo.NormalPrice.ToString() + "</size></color>";
                                MoneyIcon.sprite = Sliver;
                            }
                            break;
                        case MoneyType.NotBuy:
                            {
                                SmallBg.gameObject.SetActive(false);
                            }
                            break;
                    }
                }

                break;

            case CoatingPanel.State.Preview:
                break;
            case CoatingPanel.State.RealUseing:
                MoneyIcon.gameObject.SetActive(false);
                UsedState.text = "<color=#6ac0e0><size=32>" + Wars_Values.stringsDic[15001] + "</size></color>";

                break;
            case CoatingPanel.State.Unlock:
            case CoatingPanel.State.TimeLimitUnLock:
                MoneyIcon.gameObject.SetActive(false);

                if (IsDefault)
                {
                    UsedState.text = "<color=#c1c4cc><size=32>" + Wars_Values.stringsDic[15009] + "</size></color>";
                }
                else
                {
                    UsedState.text = "<color=#c1c4cc><size=32>" + Wars_Values.stringsDic[15003] + "</size></color>";
                }


                break;


            default:

                MoneyIcon.gameObject.SetActive(false);
                MoneyNum.text = string.Empty;
                break;

        }

        // With NotClick and IsFlash false, the in-use entry broadcasts ClickSlectItem so it
        // becomes the selection after loading. With Click, the entry rebroadcasts as a flash
        // whatever its state.
        switch (m_ClickStae)
        {
            case ClickState.NotClick:
                {
                    if (IsFlash == false)
                    {
                        if (State == CoatingPanel.State.RealUseing)
                        {
                            ClickItem(this.gameObject);
                        }

                    }

                }
                break;
            case ClickState.Click:
                {
                    ClickItemFlash();
                }
                break;

            default:

                break;
        }


    }//true表示仅显示，不发送



    void Awake()
    {
    }

    /// <summary>
    /// ClearClockOnDestory removes the alarm but leaves CoatingPanel's ClickIDList untouched.
    /// </summary>
    void OnDestroy()
    {
        UGUIListener.Get(this.gameObject).onClick =null;

      

        ClearClockOnDestory();
    }







    public void ClickItem(GameObject Obj)
    {

        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSlectItem, this);
    }

    public void ClickItemLocal(GameObject Obj)
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSlectItemLocal, this);
    }//Local特别版本

    /// <summary>
    /// Adds 0.5 and rounds up, so 3599.2 gives 3600. With a full day or more left, such as 90000 s,
    /// the alarm is removed and one flash is sent. Under a day, the minutes within the current hour
    /// decide. 3600 s gives 0 minutes, so one flash is sent and the alarm keeps ticking. 5400 s
    /// gives 30 minutes, which is over 10, so the alarm is removed.
    /// </summary>
    private void CacuLateLiftTime(double timeleft,object extraArg)
    {
        //时间差和计时器差距，需要加白百分之50秒保证服务器的剩余时间一定比当前的计时器大
        timeleft += 0.5;

        LiftTime = (int)System.Math.Ceiling(timeleft);

        // This holds whole hours, so dividing by 24 tests for at least one full day.
        int mintues = LiftTime / 3600;

        if(mintues / 24 > 0)
        {
            ClearClock();

            if(IsChangeDay == false)
            {
                ClickItemFlash();
                IsChangeDay = true;
            }
           
        }
        else
        {
            mintues = LiftTime % 3600;

            int TotalMinutes = mintues / 60;




            if (TotalMinutes <= 10)
            {
                if (IsChangeHour == false)
                {
                    ClickItemFlash();
                    IsChangeHour = true;
                }
            }
            else
            {
                ClearClock();
            }

        }

    }

    private void ClickItemFlash()
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSlectItemFlash, this);
    }

    private void RemoveClock(double id, object extraArg)
    {
    }

    /// <summary>
    /// Target of RemoveAlarmCallback: it drops the id from the panel list and asks the server to
    /// check expiry for this appearance.
    /// </summary>
    private void SendOverTime(int timeleft)
    {
        UIManager.ins.GetCompByName<CoatingPanel>("CoatingPanel").ClickIDList.Remove(m_Clockid);


        try
        {
            MsgClass.Req_CheckAppearanceExpire tempMsg = new MsgClass.Req_CheckAppearanceExpire();
            tempMsg.appearanceID = CoatingInfo.AppearanceCfgInfo.AppearanceID;

            NetManager.Send(tempMsg, CToSEventCode.ReqCheckAppearanceExpire, null);
           
        }
        catch (System.Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// Removes the alarm from TimeSystem if that instance exists, removes the id from
    /// CoatingPanel's ClickIDList, and resets the id to -1. It expects UIManager to find the panel
    /// by name.
    /// </summary>
    private void ClearClock()
    {
        
        if (m_Clockid != -1)
        {
            if (MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(m_Clockid);
            }
            UIManager.ins.GetCompByName<CoatingPanel>("CoatingPanel").ClickIDList.Remove(m_Clockid);
            m_Clockid = -1;
        }
    }

    private void ClearClockOnDestory()
    {
        if (m_Clockid != -1)
        {
            if (MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(m_Clockid);
            }
            m_Clockid = -1;
        }
    }




}
