/*
 * Runs a scrolling announcement banner. Messages wait in static collections: server messages
 * first-in first-out, local ones kept sorted by Weight. A single coroutine chain on the instance
 * plays them one at a time. Each play unrolls the background and slides the text left until it has
 * travelled its full distance, then starts the next message; when the queues are empty the bar
 * rolls up and the object deactivates. Timed and repeating messages use TimeSystem alarms whose
 * callback enqueues the message and re-arms under the same ID, and static ID tables let callers
 * cancel a repeat and drop its queued copies.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using NorneDor;

/// <summary>
/// Only the most recent instance is reachable through ins. The queues and clock tables are static,
/// so messages added while no instance exists wait until one wakes.
/// </summary>
public class Horseracelamp : MonoBehaviour
{
    #region message about horselamp
    /// <summary>
    /// 跑马灯类型
    /// </summary>
    public enum HorseraceType
    {
        /// <summary>
        /// 不需要参数的跑马灯
        /// </summary>
        WithoutParme,
        /// <summary>
        /// 需要参数的跑马灯
        /// </summary>
        withParme
    }

    /// <summary>
    /// 跑马灯状态
    /// </summary>
    public enum HorseraceState
    {
        /// <summary>
        /// No coroutine chain is active; ChangeOpenHorseRL starts a new one only in this state.
        /// </summary>
        UnRun,
        /// <summary>
        /// Set by the coroutine once it has a message, and kept across the whole chain of messages
        /// until the queues run dry.
        /// </summary>
        Runing
    }
    /// <summary>
    /// 跑马灯消息对象
    /// </summary>
    public class HorseRLMsg : IComparable<HorseRLMsg>
    {
        
        /// <summary>
        /// 是否属于服务器的消息，服务器提起返回即刻显示
        /// </summary>
        public bool IsFromServer = false;
        /// <summary>
        /// 消息所属类型,聊天消息或者系统消息
        /// </summary>
        public int MsgType;
        /// <summary>
        /// 跑马灯ID
        /// </summary>
        public int id = -1;
        /// <summary>
        /// 消息发送者，仅从聊天消息传送需要设置，系统消息不需要设置
        /// </summary>
        public string SenderName = string.Empty;
        /// <summary>
        /// 发送的内容，本地跑马灯的务必在Cfg_ScrollBar表里面添加相应ID，服务器跑马灯务必将国际化表里的ID发过来
        /// </summary>
        public string SendContent = string.Empty;
        //发送的参数，根据内容不确定是否需要参数.发送多个参数的格式为"参数1|参数2|参数3|参数4|....."
        public string SendContentParam = string.Empty;

        /// <summary>
        /// Sort key for local messages: CompareTo makes List.Sort put lower weights first, and the
        /// lamp plays index 0, so a smaller Weight plays sooner.
        /// </summary>
        public int Weight = -1;

        public HorseRLMsg()
        {
        }

        /// <summary>
        /// 设置本地跑马灯内容的构造函数
        /// </summary>
        /// <param name="ContentID">参数内容ID</param>
        public HorseRLMsg(int ContentID)
        {
            IsFromServer = false;
            // ContentID must exist in the WarsScrollBar config, because its Desc becomes the
            // content and its Weight the sort key.
            WarsScrollBar sb = CfgMgr.Instance.GetFromUniqueDic<WarsScrollBar>(CfgType.WarsScrollBar, ContentID);
            id = ContentID;
            SenderName = Wars_Values.stringsDic[5531];
            SendContent = sb.Desc;
            Weight = sb.Weight;
            MsgType = (int)ChatInfo.ChatMsgType.NONE;
        }
        /// <summary>
        /// Returns 1 when this weight is higher and -1 otherwise, so weights 3, 1, 2 sort to 1, 2,
        /// 3.
        /// </summary>
        public int CompareTo(HorseRLMsg p)
        {
            int ii = 0;
            if (Weight > p.Weight)
            {
                ii = 1;
            }
            else
            {
                ii = -1;
            }
            return ii;
        }
    }

    /// <summary>
    /// 跑马灯计时类
    /// </summary>
    public class HorseClock
    {
        /// <summary>
        /// 需要重复发送的跑马灯计时器ID
        /// </summary>
        public int ClockID;
        /// <summary>
        /// 计时器剩余的计算次数
        /// </summary>
        public int LeftLoopTime;
        /// <summary>
        /// 计时器计时间隔，单位分钟
        /// </summary>
        public int TimeDel;
        /// <summary>
        /// 跑马灯消息对象
        /// </summary>
        public HorseRLMsg msg;
    }

    #endregion

    #region Fields

    /// <summary>
    /// 单例跑马灯对象
    /// </summary>
    private static Horseracelamp ins;

    /// <summary>
    /// 等待本地跑马灯消息队列
    /// </summary>
    private static List<HorseRLMsg> MsgListLocal = new List<HorseRLMsg>();
    /// <summary>
    /// 等待服务器跑马灯消息队列
    /// </summary>
    private static Queue<HorseRLMsg> MsgListServer = new Queue<HorseRLMsg>();
    /// <summary>
    /// 记录需要重复发送的跑马灯和其对应本地消息ID
    /// </summary>
    private static Dictionary<int, int> HorseMsgListClockID = new Dictionary<int, int>();
    /// <summary>
    /// 记录所有和聊天界面相关需要使用计时器的ID
    /// </summary>
    private static List<int> AllClockID = new List<int>();

    /// <summary>
    /// 跑马灯弹花开并显示的时间
    /// </summary>
    public float OpenBgTime = 0.5f;

    /// <summary>
    ///  跑马灯卷起收回的时间
    /// </summary>
    public float CloseBgTime = 0.5f;

    /// <summary>
    /// 跑马灯飘过屏幕花费时间
    /// </summary>
    public float PassSpeed = 5.0f;

    /// <summary>
    /// 跑马灯的文字
    /// </summary>
    public Text Content;
    /// <summary>
    /// 跑马灯的现行状态
    /// </summary>
    public HorseraceState RunState;

    /// <summary>
    /// 跑马灯的背景框
    /// </summary>
    Image Bg;
    /// <summary>
    /// 跑马灯背景长条的高度
    /// </summary>
    float High;
    /// <summary>
    /// 跑马灯背景条的长度
    /// </summary>
    float Width;
    private HorseRLMsg _msg;
    /// <summary>
    /// Seconds spent in the current animation phase. Between chained messages it is set to
    /// OpenBgTime, so only the first message animates the bar open.
    /// </summary>
    private float DelTime;
    private float TextWidth;
    /// <summary>
    /// Distance the text travels, set by CheckTheMsg.
    /// </summary>
    private float AllTextWidth;
    /// <summary>
    /// Parameters split from SendContentParam for equipment messages; cleared after each use.
    /// </summary>
    private string[] s;
    /// <summary>
    /// Filtered display text built by CheckTheMsg.
    /// </summary>
    private string str = string.Empty;
    WarsScrollBar item = new WarsScrollBar();
    #endregion

    /// <summary>
    /// Destroying the lamp cancels every alarm and drops queued local messages, since those static
    /// tables would otherwise outlive it; the server queue is kept.
    /// </summary>
    private void OnDestroy()
    {
        CloseHorseRL();
    }

    /// <summary>
    /// 初始化跑马灯
    /// </summary>
    void Awake()
    {
        Content.text = string.Empty;
        ins = this;
        Bg = GetComponent<Image>();
        // Captures the designed height; the open and close animations lerp between 0 and this
        // value.
        High = Bg.rectTransform.sizeDelta.y;
        Width = Bg.rectTransform.sizeDelta.x;
        // Made the last sibling so it draws above the other children of its parent.
        transform.SetAsLastSibling();

        gameObject.SetActive(false);
        // Messages queued before this instance woke are played now.
        if (MsgListLocal.Count > 0 || MsgListServer.Count > 0)
        {
            ChangeOpenHorseRL(null);
        }
    }

    #region PulicFunction
    /// <summary>
    /// 外部调用跑马灯造种类方法
    /// </summary>
    /// <param name="msg"></param>
    public static void OpenHorseRaceLamp(HorseRLMsg msg)
    {
        AddMsgList( msg);
    }
    

    /// <summary>
    /// 内部跑马灯添加入等待队列的方法
    /// </summary>
    /// <param name="msg"></param>
    static void AddMsgList(HorseRLMsg msg)
    {
        if (msg != null)
        {
            // Server messages keep arrival order. Local ones are re-sorted on every add, so the
            // lowest Weight is always at index 0.
            if (msg.IsFromServer)
            {
                MsgListServer.Enqueue(msg);
            }
            else
            {
                MsgListLocal.Add(msg);
                MsgListLocal.Sort();
            }
        }
        // Without a live instance the message just waits in the static queue until Awake picks it
        // up.
        if (ins != null)
        {
            ins.ChangeOpenHorseRL(msg);
        }
    }
    /// <summary>
    /// 对外的显示跑马灯的方法
    /// </summary>
    /// <param name="Timenode">设定的时间点</param>
    /// <param name="TimeDel">设定的时间间隔（以分钟为单位计算）（Timenode必须大于现在的时间）</param>
    /// <param name="LoopTime">计算次数  0表示仅播放一次，-1表示播放无限次，N表示播放的次数</param>
    /// <param name="HorseMsg">跑马灯消息结构</param>
    /// <returns>返回一个计时器的ID,若返回-1则表示没有该计时器,可以用ID引用计时器取消关闭该计时器。</returns>
    public static int OpenHorseRaceLamp(double Timenode, int TimeDel, int LoopTime, HorseRLMsg HorseMsg)
    {
        // Seconds from now until Timenode, truncated to an int; negative when Timenode has already
        // passed.
        int seDel = (int)(Timenode - TimeSystem.Instance.GetServerTime());
        int clockID = -1;
        //处理服务器或者本地的无限循环方式
        if (LoopTime < 0)
        {
            int sec = TimeDel * 60;
            // Positive remainder of the time elapsed since Timenode within one period, valid for
            // past and future Timenode alike. With TimeDel 2 (120 s), 250 s past gives 10, so the
            // alarm is set 110 s out. Timenode 30 s ahead gives 90, so the alarm is set 30 s out,
            // exactly at Timenode.
            sec = ((-seDel) % sec + sec) % sec;
            #region 剩余时间为0 说明时间点就是现在此时此刻
            if (sec == 0)
            {
                // The time is on a period boundary: show now and arm the next period. LoopTime
                // stays negative after subtracting 1, so the repeat stays endless.
                AddMsgList(HorseMsg);
                clockID = SetClock(TimeDel * 60, TimeDel, LoopTime - 1, HorseMsg);
            }
            else
            #endregion
            #region 剩余时间不为0 说明时间点还没到或者和现在的时间不是对齐的正好一个周期
            {
                sec = TimeDel * 60 - sec;
                clockID = SetClock(sec, TimeDel, LoopTime, HorseMsg);
            }
            #endregion
        }
        else
        if (seDel < 0)
        {
            int sec = TimeDel * 60;
            // Count is the number of whole periods elapsed since Timenode and is deducted from the
            // plays left; if none remain, no clock is made and -1 is returned. With TimeDel 1,
            // Timenode 150 s past and LoopTime 5, Count is 2 and the remainder 30, so an alarm
            // fires in 30 s with 3 plays left.
            int Count = Mathf.Abs(seDel) / sec;
            if (LoopTime - Count <= 0)
            {
                return -1;
            }
            sec = Mathf.Abs(seDel) % sec;
            #region 剩余时间为0 说明时间点就是现在此时此刻
            if (sec == 0)
            {
                AddMsgList(HorseMsg);
                clockID = SetClock(TimeDel * 60, TimeDel, LoopTime - Count - 1, HorseMsg);
            }
            else
            #endregion
            #region 剩余时间不为0 说明时间点还没到或者和现在的时间不是对齐的正好一个周期
            {
                sec = TimeDel * 60 - sec;
                clockID = SetClock(sec, TimeDel, LoopTime - Count, HorseMsg);
            }
            #endregion
        }
        else
        if (seDel == 0)
        {
            // Timenode is now, so the message shows immediately; with LoopTime 0 no clock is made
            // and -1 is returned.
            AddMsgList(HorseMsg);
            if (LoopTime > 0)
            {
                clockID = SetClock(TimeDel * 60, TimeDel, LoopTime - 1, HorseMsg);
            }
        }
        else
        {
            // Future Timenode: the first alarm fires at Timenode. LoopTime 0 is raised to 1 so
            // that single play still happens when the alarm fires.
            clockID = SetClock(seDel, TimeDel, Mathf.Max(LoopTime, 1), HorseMsg);
        }

        return clockID;
    }

    /// <summary>
    /// 本地添加国际化ID对应的跑马灯消息
    /// </summary>
    /// <param name="Timenode">设定的时间点</param>
    /// <param name="TimeDel">设定的时间间隔（以分钟为单位计算）（Timenode必须大于现在的时间）</param>
    /// <param name="LoopTime">计算次数  0表示仅播放一次，-1表示播放无限次，N表示播放的次数</param>
    /// <param name="msgID">跑马灯消息ID---国际化文字ID</param> 
    /// <returns>返回一个计时器的ID,若返回-1则表示没有该计时器,可以用ID引用计时器取消关闭该计时器。</returns>
    public static int OpenHorseRaceLamp(double Timenode, int TimeDel, int LoopTime, int MsgID)
    {
        // Builds the message from the config entry for MsgID, then reuses the scheduling overload.
        HorseRLMsg HorseMsg = new HorseRLMsg(MsgID);
        return OpenHorseRaceLamp(Timenode, TimeDel, LoopTime, HorseMsg);
    }

    #endregion

    #region CloseOther
    /// <summary>
    /// 设置计时器
    /// </summary>
    /// <param name="Second">触发时间，单位为秒</param>
    /// <param name="TimeDel">时间间隔</param>
    /// <param name="LoopTime">循环次数</param>
    /// <param name="Horsemsg">跑马灯消息结构</param>
    /// <param name="ClockID">设定的ID，如果不设定系统会自动随机分配，为规定格式来创造ID-1.否则从循环计时器列表里面创建覆盖</param>
    /// <returns>返回创造的计时器ID</returns>
    private static int SetClock(int Second, int TimeDel, int LoopTime, HorseRLMsg Horsemsg, int ClockID = -1)
    {
        HorseClock HorseClock = new HorseClock();
        TimeSystem.AlarmClock alarm = new TimeSystem.AlarmClock();
        // CallOtherHorseRL runs when the countdown ends and receives TimeUpArg, the HorseClock
        // filled in below.
        alarm.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
        alarm.CountSeconds = Second;
        alarm.TickCallback = null;
        alarm.TimeUpCallback = CallOtherHorseRL;
        alarm.RemoveAlarmCallback = RemoveClock;

        // The alarm is passed by ref, and its ID is read after this call.
        MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref alarm);
        // When a repeat is re-armed, the caller's ID replaces the alarm's own, so the ID first
        // returned to the caller keeps naming the same repeating message.
        if (ClockID >= 0)
        {
            alarm.ID = ClockID;
        }
        // Only config-backed messages (id above 0) are mapped to their clock, which lets
        // CloseHorseRL(ID) purge their queued copies. An existing mapping for the ID is kept.
        if (Horsemsg.id > 0 && !HorseMsgListClockID.ContainsKey(alarm.ID))
        {
            HorseMsgListClockID.Add(alarm.ID, Horsemsg.id);
        }

        HorseClock.ClockID = alarm.ID;
        HorseClock.LeftLoopTime = LoopTime;
        HorseClock.TimeDel = TimeDel;
        HorseClock.msg = Horsemsg;

        alarm.TimeUpArg = HorseClock;
        // AllClockID holds each live clock ID once. CallOtherHorseRL removes it on firing, and the
        // re-arm adds it back.
        if (!AllClockID.Contains(alarm.ID))
        {
            AllClockID.Add(alarm.ID);
        }

        return alarm.ID;
    }

    /// <summary>
    /// 主动关闭跑马灯计数器
    /// </summary>
    /// <param name="ID">设定的计数器ID</param>
    public static void CloseHorseRL(int ID)
    {
        // Negative IDs, such as the -1 returned when no clock was made, are ignored, as are IDs
        // not in AllClockID.
        if (ID < 0)
        {
            return;
        }
        if (AllClockID.Contains(ID))
        {

            if (MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(ID);
            }

            AllClockID.Remove(ID);
            if (HorseMsgListClockID.ContainsKey(ID))
            {
                // Matching queued local copies are collected first and removed afterwards, so the
                // list is not modified while it is being indexed.
                List<HorseRLMsg> rlms = new List<HorseRLMsg>();
                for (int i = 0; i < MsgListLocal.Count; i++)
                {
                    if (MsgListLocal[i].id == HorseMsgListClockID[ID])
                    {
                        rlms.Add(MsgListLocal[i]);
                    }
                }
                for (int i = 0; i < rlms.Count; i++)
                {
                    MsgListLocal.Remove(rlms[i]);
                }
            }

        }


    }

    /// <summary>
    /// 主动关闭所有记号器
    /// </summary>
    public static void CloseHorseRL()
    {
        // Cancels each tracked alarm with a positive ID, then clears the clock tables and the
        // local queue; the server queue is left as is.
        for (int i = 0; i < AllClockID.Count; i++)
        {
            if (AllClockID[i] > 0 && MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(AllClockID[i]);
            }
        }
        if (AllClockID.Count > 0)
        {
            AllClockID.Clear();
        }
        HorseMsgListClockID.Clear();
        MsgListLocal.Clear();
    }

    /// <summary>
    /// 由计时器触发时产生的回调方法，负责启动跑马灯和重置加载器
    /// </summary>
    /// <param name="timeleft"></param>
    /// <param name="arg"></param>
    static void CallOtherHorseRL(double timeleft, object arg)
    {
        // arg is the HorseClock that SetClock stored as TimeUpArg.
        HorseClock Clock = arg as HorseClock;
        if (AllClockID.Contains(Clock.ClockID))
        {
            AllClockID.Remove(Clock.ClockID);
        }
        if (Clock == null)
        {
            return;
        }
        
        // LeftLoopTime counts the plays left. At 0 nothing is shown and the clock mapping is
        // dropped, ending the repeat. A clock armed with 2 shows, re-arms with 1, shows, re-arms
        // with 0, then ends.
        if (Clock.LeftLoopTime == 0)
        {
            if (HorseMsgListClockID.ContainsKey(Clock.ClockID))
            {
                HorseMsgListClockID.Remove(Clock.ClockID);
            }
            return;
        }
        AddMsgList(Clock.msg);
        if (Clock.LeftLoopTime < 0)
        {
            // A negative count means endless: the clock is re-armed one period later with the same
            // count and the same ID.
            SetClock(Clock.TimeDel * 60, Clock.TimeDel, Clock.LeftLoopTime, Clock.msg, Clock.ClockID);
        }
        else if (Clock.LeftLoopTime > 0)
        {
            SetClock(Clock.TimeDel * 60, Clock.TimeDel, Clock.LeftLoopTime - 1, Clock.msg, Clock.ClockID);
        }
    }

    #endregion

    #region RunHorseRLCoroutine
    /// <summary>
    /// Starts a coroutine chain only when none is running; msg is not read, because messages are
    /// taken from the queues. A coroutine runs synchronously up to its first yield, so RunState is
    /// already Runing when StartCoroutine returns if a message was found. Repeated calls in one
    /// frame therefore do not start a second chain.
    /// </summary>
    private void ChangeOpenHorseRL(HorseRLMsg msg)
    {
        switch (RunState)
        {
            case HorseraceState.UnRun:
                {
                    if (gameObject.activeSelf)
                    {
                        StartCoroutine(RunHorseRaceLamp());
                    }
                    else
                    {
                        // Unity cannot start a coroutine on an inactive GameObject, so the lamp is
                        // activated first.
                        gameObject.SetActive(true);
                        StartCoroutine(RunHorseRaceLamp());
                    }

                    break;
                }
            default:
                break;
        }
    }

    /// <summary>
    /// 运动跑马灯协程
    /// </summary>
    /// <returns></returns>
    IEnumerator RunHorseRaceLamp()
    {
        _msg = null;//重置消息类
        Content.rectTransform.anchoredPosition3D = Vector3.zero;//重置文字位置
        // Server messages always take priority over local ones.
        if (MsgListServer.Count > 0)
        {
            _msg = MsgListServer.Dequeue();//获取最近一次跑马灯消息
        }
        else if (MsgListLocal.Count > 0)
        {
            _msg = MsgListLocal[0];
            MsgListLocal.RemoveAt(0);//获取最近一次跑马灯消息
        }


        if (_msg != null)
        {
            RunState = HorseraceState.Runing;

            //检查消息内容并对其进行拼接
            CheckTheMsg(_msg);

            //非服务器消息 发到聊天界面
            if (!_msg.IsFromServer)
            {
                // Local messages are also posted to the world chat channel through ServerEventMgr,
                // carrying the raw content and parameters rather than the filtered text.
                MsgClass.Ans_Chat ShowChat = new MsgClass.Ans_Chat();
                ShowChat.channel = (int)ChatInfo.ChatChannel.WORLD;
                ShowChat.fromPlayerName = _msg.SenderName;
                ShowChat.msg = _msg.SendContent;
                ShowChat.msgParam = _msg.SendContentParam;
                ShowChat.msgType = (int)ChatInfo.ChatMsgType.NONE;
                Singleton<ServerEventMgr>.Instance.AddNewChatInfo(ShowChat);
            }
            while (RunState == HorseraceState.Runing)
            {
                // When messages are chained, DelTime starts at OpenBgTime, so the opening phase is
                // skipped and the text moves at once.
                DelTime += Time.deltaTime;
                #region 弹开定义的时间，其中来回一次做宽度没有进程动画
                if (DelTime <= OpenBgTime)
                {
                    // Opening phase: the height grows from 0 to High over OpenBgTime seconds while
                    // the width is kept.
                    Bg.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(Bg.rectTransform.sizeDelta.x, 0), new Vector2(Bg.rectTransform.sizeDelta.x, High), DelTime / OpenBgTime);
                    yield return null;
                }
                #endregion
                #region 保持展开的长度，运行跑马灯内容
                if (DelTime > OpenBgTime)
                {
                    // The text moves left at AllTextWidth / PassSpeed units per second, so
                    // PassSpeed is the crossing time in seconds. With a 600-wide bar and 400-wide
                    // text it moves 200 per second and finishes 5 s after opening.
                    Content.rectTransform.anchoredPosition3D = new Vector3(-(AllTextWidth / PassSpeed) * (DelTime - OpenBgTime), 0, 0);

                    #region 执行跑马灯播放完成的动作，相当于另起了一个跑马灯卷起，弹开，播放的循环
                    // Once the text has moved its full distance, one more frame passes. Then a
                    // fresh coroutine picks the next message and this one ends, with RunState
                    // still Runing.
                    if (Content.rectTransform.anchoredPosition3D.x <= -AllTextWidth)
                    {

                        yield return null;
                        DelTime = OpenBgTime;
                        StartCoroutine(RunHorseRaceLamp());
                        yield break;
                    }
                    #endregion
                    yield return null;
                }
                #endregion
            }
        }
        else
        {
            // The queues are empty, so the bar height rolls from High to 0 over CloseBgTime
            // seconds.
            DelTime = 0;

            #region 全部播放完成时，要卷起长度背景框。完成动画的执行后由RunState==UnRun，隐藏自己
            while (DelTime <= CloseBgTime)
            {
                DelTime += Time.deltaTime;
                Bg.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(Bg.rectTransform.sizeDelta.x, High), new Vector2(Bg.rectTransform.sizeDelta.x, 0), DelTime / CloseBgTime);
                yield return null;
            }
            #endregion

            // Messages that arrived during the close animation restart the chain from DelTime 0,
            // so the bar opens again.
            if (MsgListServer.Count > 0 || MsgListLocal.Count > 0)
            {
                DelTime = 0;
                StartCoroutine(RunHorseRaceLamp());
                yield break;
            }
            // Only here does the lamp return to UnRun and hide, which lets the next AddMsgList
            // start a new chain.
            RunState = HorseraceState.UnRun;//改变跑马灯的状态
            gameObject.SetActive(false);
            DelTime = 0;
            TextWidth = 0;
            str = null;

            yield break;

        }
    }
    /// <summary>
    /// 根据消息类型对消息进行处理
    /// </summary>
    /// <param name="hormsg"></param>
    void CheckTheMsg(HorseRLMsg hormsg)
    {
        // NONE messages show "sender:content". EQUIP messages treat SendContent as a WarsScrollBar
        // ID whose Desc is a format string filled from the '|'-separated parameters. Other types
        // do not set str.
        switch (hormsg.MsgType)
        {
            case (int)ChatInfo.ChatMsgType.NONE:
                GamePlayUtility.BadWorldsFilter(hormsg.SenderName + ":" + hormsg.SendContent, out str);
                break;
            case (int)ChatInfo.ChatMsgType.EQUIP:
                s = hormsg.SendContentParam.Split(new char[] { '|' });
                item = CfgMgr.Instance.GetFromUniqueDic<WarsScrollBar>(CfgType.WarsScrollBar, System.Convert.ToInt32(hormsg.SendContent));
                if (s != null && s.Length > 0)
                {
                    try
                    {
                        // The string array fills the placeholders in order: Desc "{0} got {1}"
                        // with parameters "A|B" gives "sender:A got B". A format error is caught,
                        // and the text becomes empty.
                        GamePlayUtility.BadWorldsFilter(string.Format(hormsg.SenderName + ":" + item.Desc, s), out str);
                    }
                    catch
                    {
                        Debug.LogError("string.Format的length  不等于s.length");
                        str = string.Empty;
                    }
                }
                break;
            default:
                break;
        }

        Content.text = str;//将消息内容拼接好之后返回
        TextWidth = Content.preferredWidth;
        // The travel distance is the bar width plus the measured text width; RunHorseRaceLamp ends
        // the message once the text has moved this far left.
        AllTextWidth = Width + TextWidth;

        s = null;
        item = null;
    }
    #endregion

    /// <summary>
    /// Registered as the alarm removal callback and does nothing, so the clock tables change only
    /// through CloseHorseRL and CallOtherHorseRL.
    /// </summary>
    static void RemoveClock(int ID)
    {

    }
}
