using System;
using System.Collections.Generic;
using MsgClass;
using UnityEngine;

/// <summary>
/// Server clock and alarm clocks. Server time is the time of the last sync with the server
/// (RequestServerTime), or the device clock until the first sync, carried on by engine time.
/// Alarms are checked every frame: a BySec clock calls TickCallback once a second with the seconds
/// left, and every clock calls TimeUpCallback(0, TimeUpArg) when AlarmTime is reached. A clock that
/// is time-up or removed leaves the system and its RemoveAlarmCallback gets its ID.
/// </summary>
public class TimeSystem : MonoSingleton<TimeSystem>
{
    public class AlarmClock
    {
        public enum AlarmTickType
        {
            BySec,
            ByEnd,
        }

        public AlarmTickType TickType = AlarmTickType.ByEnd;
        /// <summary>
        /// Server time (seconds) at which the alarm goes off.
        /// </summary>
        public double AlarmTime;
        /// <summary>
        /// When above 0 at AddAlarmClock, the alarm goes off this many seconds later and AlarmTime
        /// is set to that time.
        /// </summary>
        public double CountSeconds;
        /// <summary>
        /// Set by AddAlarmClock; ids start at 1.
        /// </summary>
        public int ID = -1;
        public TimerDelegate TickCallback;
        public TimerDelegate TimeUpCallback;
        public object TimeUpArg;
        public RemoveTimerDelegate RemoveAlarmCallback;

        internal double nextTickTime;
    }

    private List<AlarmClock> _clocks = new List<AlarmClock>();
    private int _lastID = 0;

    private bool _synced = false;
    private double _syncServerTime;
    private float _syncRealtime;
    private int _timeOffset = 0;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        NetManager.AddListener(SToCEventCode.Ans_SyncTime, _receiveSyncTime);
    }

    protected override void OnDestroy()
    {
        NetManager.RemoveListener(SToCEventCode.Ans_SyncTime, _receiveSyncTime);
        base.OnDestroy();
    }

    /// <summary>
    /// Current server time in seconds since 1970-01-01 UTC.
    /// </summary>
    public double GetServerTime()
    {
        if (!_synced)
        {
            _setServerTime(DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            _synced = true;
        }
        return _syncServerTime + (Time.realtimeSinceStartup - _syncRealtime);
    }

    /// <summary>
    /// The time offset the server sent with its last time sync (0 before any).
    /// </summary>
    public int GetTimeOffset()
    {
        return _timeOffset;
    }

    /// <summary>
    /// Asks the server for its time; the answer resets the server clock.
    /// </summary>
    public void RequestServerTime()
    {
        NetManager.Send(new Req_SyncTime(), CToSEventCode.Req_SyncTime);
    }

    /// <summary>
    /// Registers clock, gives it a new ID and returns that ID. A clock already registered is
    /// re-armed under the new ID.
    /// </summary>
    public int AddAlarmClock(ref AlarmClock clock)
    {
        _clocks.Remove(clock);
        double now = GetServerTime();
        if (clock.CountSeconds > 0)
        {
            clock.AlarmTime = now + clock.CountSeconds;
        }
        clock.ID = ++_lastID;
        clock.nextTickTime = now;
        _clocks.Add(clock);
        return clock.ID;
    }

    public void RemoveAlarmClock(int id)
    {
        AlarmClock clock = _clocks.Find(c => c.ID == id);
        if (clock != null)
        {
            _remove(clock);
        }
    }

    public void RemoveAlarmClock(AlarmClock clock)
    {
        if (clock != null && _clocks.Contains(clock))
        {
            _remove(clock);
        }
    }

    void Update()
    {
        if (_clocks.Count == 0)
        {
            return;
        }
        double now = GetServerTime();
        // Callbacks may add or remove clocks, so a copy is walked and each clock is checked to be
        // still registered before it is called.
        AlarmClock[] clocks = _clocks.ToArray();
        for (int i = 0; i < clocks.Length; i++)
        {
            AlarmClock clock = clocks[i];
            if (!_clocks.Contains(clock))
            {
                continue;
            }
            double timeLeft = clock.AlarmTime - now;
            if (timeLeft <= 0)
            {
                int id = clock.ID;
                if (clock.TimeUpCallback != null)
                {
                    clock.TimeUpCallback(0, clock.TimeUpArg);
                }
                // A clock re-armed by its own callback has a new ID and stays.
                if (clock.ID == id && _clocks.Contains(clock))
                {
                    _remove(clock);
                }
            }
            else if (clock.TickType == AlarmClock.AlarmTickType.BySec && now >= clock.nextTickTime)
            {
                clock.nextTickTime += 1;
                if (clock.TickCallback != null)
                {
                    clock.TickCallback(timeLeft, clock.TimeUpArg);
                }
            }
        }
    }

    private void _remove(AlarmClock clock)
    {
        _clocks.Remove(clock);
        if (clock.RemoveAlarmCallback != null)
        {
            clock.RemoveAlarmCallback(clock.ID);
        }
    }

    private void _setServerTime(double serverTime)
    {
        _syncServerTime = serverTime;
        _syncRealtime = Time.realtimeSinceStartup;
    }

    private void _receiveSyncTime(SessionData sd)
    {
        Ans_SyncTime data = sd.getData<Ans_SyncTime>();
        if (data == null)
        {
            return;
        }
        _setServerTime(data.curTime);
        _synced = true;
        _timeOffset = data.timeOffset;
    }
}
