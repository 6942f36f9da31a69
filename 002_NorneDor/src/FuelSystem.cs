/*
 * Shows the player's fuel count, a bar scaled to that count and a countdown to the next recovered
 * point. Start sends a recovery request. A FUEL answer to Ans_PlayerWarsInfoChg stores the count
 * and last recovery time. While below max, a per-second alarm then counts down and sends another
 * request when it ends, so answers and alarms loop until fuel is full. Requests made less than one
 * second of server time apart are deferred by a second alarm. Awake subscribes the listener, and
 * OnDestroy removes it along with both alarms.
 */
using UnityEngine;

/// <summary>
/// 燃料系統.
/// </summary>
public class FuelSystem : MonoBehaviour
{
    /// <summary>
    /// String table key for the text shown in place of the timer when fuel is full.
    /// </summary>
    public const int FuelLimitMsg = 2157;
    public static int FuelLimit = 600;
    /// <summary>
    /// String table key for the fuel label set in Awake.
    /// </summary>
    public const int FuelMsg = 2194;

    /// <summary>
    /// 請求CD時間(單位:秒).
    /// </summary>
    private const float _maxRequestCDTime = 1f;

    /// <summary>
    /// 倒數Label.
    /// </summary>
    public UnityEngine.UI.Text EnergyLabelText;

    /// <summary>
    /// 玩家目前燃料.
    /// </summary>
    public UnityEngine.UI.Text PlayerEnergyText;
    /// <summary>
    /// 玩家目前最大燃料.
    /// </summary>
    public UnityEngine.UI.Text PlayerEnergyMaxText;

    /// <summary>
    /// 倒數時間計數器.
    /// </summary>
    public UnityEngine.UI.Text EnergyCounterText;

    /// <summary>
    /// 進度條遊戲物件.
    /// </summary>
    public GameObject EnergyBar;

    public float EnergyBarWidth = 176f;
    public int PlayerEnergy = 0;
    public int PlayerEnergyMax = 120;
    /// <summary>
    /// Server time of the last recovered point, taken from the answer's param; the fuel alarm rings
    /// RecoverEnergyInterval after it.
    /// </summary>
    public int lastRecoverFuelTime = 0;

    /// <summary>
    /// 恢復1點燃料時間.
    /// </summary>
    public double RecoverEnergyInterval = 360;

    private TimeSystem.AlarmClock clockFuel = new TimeSystem.AlarmClock();
    private TimeSystem.AlarmClock clockRequestDelay = new TimeSystem.AlarmClock();
    /// <summary>
    /// Earliest server time a new request may go out; every send moves it one second past the
    /// current server time.
    /// </summary>
    private double _ableToRequestTime = 0;

    /// <summary>
    /// At or above max this stops the countdown and shows the full text; in every case it redraws
    /// count and bar.
    /// </summary>
    public void UpdateEnergyUI()
    {
        if (PlayerEnergy >= PlayerEnergyMax)
        {
            if (MonoSingleton<TimeSystem>.Instance)
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(clockFuel);

            string tmpText;
            if (Wars_Values.stringsDic.TryGetValue(FuelLimitMsg, out tmpText))
                this.EnergyCounterText.text = tmpText;
        }

        _refreshEnergyAndBar();
    }

    private void _addDelegate()
    {
        EventClass.AddListener((SToCEventCode)SToCEventCode.Ans_PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
    }

    private void _removeDelegate()
    {
        EventClass.RemoveListener((SToCEventCode)SToCEventCode.Ans_PlayerWarsInfoChg, _receivePlayerWarsInfoChg);
    }

    /// <summary>
    /// 發送恢復燃料請求.
    /// </summary>
    private void _requestRecoverFuel()
    {
        // Too soon: the pending delay alarm is removed first, so only one retry exists, then
        // rearmed for _ableToRequestTime. When it fires it calls back into this method.
        if (MonoSingleton<TimeSystem>.Instance.GetServerTime() < this._ableToRequestTime)
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(this.clockRequestDelay);
            this.clockRequestDelay.AlarmTime = this._ableToRequestTime;
            this.clockRequestDelay.TimeUpCallback = this._fuelRequestDelayClockOver;
            this.clockRequestDelay.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
            this.clockRequestDelay.RemoveAlarmCallback = this._removefuelClock;
            MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref this.clockRequestDelay);
        }
        else
        {
            MonoSingleton<TimeSystem>.Instance.RequestServerTime();

			try{
				MsgClass.Req_RecoverFuel sendData = new MsgClass.Req_RecoverFuel();
				NetManager.Send(sendData, (CToSEventCode)CToSEventCode.Req_RecoverFuel);
				
			}catch(System.Exception e){
				throw e;
			}
            this._ableToRequestTime = MonoSingleton<TimeSystem>.Instance.GetServerTime() + _maxRequestCDTime;
        }
    }

    private void _receivePlayerWarsInfoChg(SessionData sd)
    {
        MsgClass.Ans_PlayerWarsInfoChg data = sd.getData<MsgClass.Ans_PlayerWarsInfoChg>();        
        if (data == null)
            return;

        // Only FUEL is handled; other goods types leave the switch without effect.
        var goodstype = (NorneDor.GoodsType)data.goodsType;
        switch (goodstype)
        {
            case NorneDor.GoodsType.FUEL:
                this.PlayerEnergy = data.num;
                this.lastRecoverFuelTime = data.param;
                this._refreshEnergyAndBar();

                if (this.PlayerEnergy < this.PlayerEnergyMax)
                {
                    MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(this.clockFuel);
                    // Example: a last recovery at 1000 with an interval of 360 makes the alarm
                    // ring at server time 1360.
                    this.clockFuel.AlarmTime = this.lastRecoverFuelTime + this.RecoverEnergyInterval;
                    this.clockFuel.TickCallback = this._fuelClockTick;
                    this.clockFuel.TimeUpCallback = this._fuelClockOver;
                    this.clockFuel.TickType = TimeSystem.AlarmClock.AlarmTickType.BySec;
                    this.clockFuel.RemoveAlarmCallback = this._removefuelClock;
                    MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref this.clockFuel);
                }
                else
                {
                    string tmpText;
                    if (Wars_Values.stringsDic.TryGetValue(FuelLimitMsg, out tmpText))
                        this.EnergyCounterText.text = tmpText;
                }
                break;
        }
    }

    /// <summary>
    /// 進度條、計數更新.
    /// </summary>
    private void _refreshEnergyAndBar()
    {
        this.PlayerEnergyText.text = this.PlayerEnergy.ToString();
        RectTransform rt = (RectTransform)this.EnergyBar.transform;
        // 60 of 120 gives rate 0.5, so the bar is 0.5 × 176 = 88 wide; above max the full width is
        // used.
        float rate = (float)this.PlayerEnergy / (float)PlayerEnergyMax;
        float final =  rate <= 1f? this.EnergyBarWidth * ((float)this.PlayerEnergy / (float)this.PlayerEnergyMax): this.EnergyBarWidth;
        rt.sizeDelta = new Vector2(final, rt.sizeDelta.y);
    }

    #region 判計時器
    private void _fuelRequestDelayClockOver(double timeLeft, object extraArg)
    {
        this._requestRecoverFuel();
    }

    private void _fuelClockTick(double timeLeft, object extraArg)
    {
        // timeLeft is cut to whole seconds and shown as mm:ss, so 125 gives 02:05.
        int sec = (int)timeLeft;
        int min = sec / 60;
        int hr = sec % 60;
        this.EnergyCounterText.text = min.ToString("D2") + ":" + hr.ToString("D2");
    }

    private void _fuelClockOver(double timeLeft, object extraArg)
    {
        int sec = (int)timeLeft;
        int min = sec / 60;
        int hr = sec % 60;
        this.EnergyCounterText.text = min.ToString("D2") + ":" + hr.ToString("D2");
        // The answer to this request rearms the fuel alarm if fuel is still below max.
        this._requestRecoverFuel();
    }

    /// <summary>
    /// Shared remove callback for both alarms; no cleanup is needed.
    /// </summary>
    private void _removefuelClock(int id)
    {
        // do nothing
    }
    #endregion

    private void Awake()
    {
        this._addDelegate();
        string tmpText;
        if (Wars_Values.stringsDic.TryGetValue(FuelMsg, out tmpText))
            this.EnergyLabelText.text = tmpText;
        // Set once here, so later changes to PlayerEnergyMax don't update this text.
        this.PlayerEnergyMaxText.text = this.PlayerEnergyMax.ToString();
    }

    // Use this for initialization
    void Start()
    {
        this._requestRecoverFuel();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        // Both alarms are removed so their callbacks can't reach this destroyed object.
        if (MonoSingleton<TimeSystem>.Instance != null)
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(this.clockFuel);
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(this.clockRequestDelay);
        }
        this._removeDelegate();
    }
}
