/*
 * Shows a revive countdown driven by an alarm clock registered with TimeSystem. SetReviveTime
 * shows the panel and registers the alarm with per-second ticks. Each tick draws the remaining
 * seconds as two digit sprites and plays a sound, and when time is up the panel hides itself. The
 * alarm id is kept so CloseReviveUI and OnDestroy can remove it, and the removal callback clears
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

/********************************
 *	重生倒计时面板脚本
**********************************/
public class ReviveTimePanel : MonoBehaviour
{
    #region Public类型变量
    /// <summary>
    /// Key into Wars_Values.stringsDic for the caption loaded in Awake.
    /// </summary>
    public const int ReviveTimeMag = 2144;
    public Image DigitTens;     //两位倒计时时间的十位
    public Image DigitOnes;     //两位倒计时时间的个位
    public Text ReviveTimeText;   //报文文本
    /// <summary>
    /// Indexed by digit value, so it needs sprites for 0 through 9 in order.
    /// </summary>
    public List<Sprite> NumberList;	//数字精灵集合
    #endregion
    #region 私有变量
    /// <summary>
    /// -1 means no alarm is registered.
    /// </summary>
    private int _clockID = -1;//响铃器ID;
    #endregion

    #region 公共方法
    /// <summary>
    /// 关闭当前界面
    /// </summary>
    public void CloseReviveUI()
    {
        this.gameObject.SetActive(false);
        if (MonoSingleton<TimeSystem>.Instance != null)
        {
            if (_clockID >= 0)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID);
                _clockID = -1;
            }
        }
    }

    /// <summary>
    /// 设置倒计时的时间
    /// </summary>
    public void SetReviveTime(double timeStamp)
    {
        this.gameObject.SetActive(true);
        TimeSystem.AlarmClock alarm = new TimeSystem.AlarmClock();
        alarm.AlarmTime = timeStamp;
        alarm.TickType = TimeSystem.AlarmClock.AlarmTickType.BySec;
        alarm.TickCallback = _tickCallBack;
        alarm.TimeUpCallback = _alarmCallBack;
        alarm.RemoveAlarmCallback = _removeClockCallBack;

        // The returned id is stored so the alarm can be removed later.
        _clockID = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref alarm);
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// 响铃器tick回调
    /// </summary>
    private void _tickCallBack(double timeLeft, object extraArg)
    {
        int left = 0;
        // Only values below 100 fit two digits; larger values leave the digits unchanged and play
        // no sound. Example: 37.8 gives tens (int)3.78 = 3 and ones (int)7.8 = 7.
        if (timeLeft < 100)
        {
            left = (int)(timeLeft / 10);    //两位数的十位
            DigitTens.sprite = NumberList[left];

            left = (int)(timeLeft % 10);
            DigitOnes.sprite = NumberList[left];
            SourceManager._instance.Play2DSound("Countdown");
        }
    }
    /// <summary>
    /// 响铃器响铃回调
    /// </summary>
    private void _alarmCallBack(double timeLeft, object extraArg)  //响铃回调
    {
        int left = 0;
        if (timeLeft < 100)
        {
            left = (int)(timeLeft / 10);    //两位数的十位
            DigitTens.sprite = NumberList[left];

            left = (int)(timeLeft % 10);
            DigitOnes.sprite = NumberList[left];
        }
        // Hides the panel whatever the final value.
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 移除响铃器/回调
    /// </summary>
    /// <param name="id"></param>
    private void _removeClockCallBack(int id)  //删除回调
    {
        // Clears the id only when it matches, so removing some other alarm leaves the current one
        // tracked.
        if (_clockID == id)
        {
            _clockID = -1;
        }
    }


    #endregion

    #region Unity回调
    void Awake()
    {
        string messageStr;
        // If the key is missing, the text keeps its authored content.
        if (Wars_Values.stringsDic.TryGetValue(ReviveTimeMag, out messageStr))
        {
            ReviveTimeText.text = messageStr;
        }
    }

    void OnDestroy()
    {
        if (_clockID >= 0 && MonoSingleton<TimeSystem>.Instance!=null)
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID);
            _clockID = -1;
        }
    }


    #endregion
}
