/*
 * Shows a particle effect on a ship for a set time. Initialization records the ship root and the
 * effect's local pose, parks the effect under a hidden object and deactivates it. Play moves the
 * effect back onto the ship, starts it and sets a TimeSystem alarm; when the alarm fires or is
 * removed, Stop parks the effect again and deactivates it after half a second. Play does nothing
 * until Initialization has run.
 */
using UnityEngine;
using System.Collections;

public class OnShipParticle : MonoBehaviour
{

    public ParticleSystem ShipParticle;
    public Transform _ship;
    public Vector3 _pos;
    public Vector3 _rot;
    public Transform _hideObject;
    public bool _init = false;
    private TimeSystem.AlarmClock _clock;
    public int m_ClockId = -1;

    public void Initialization(Transform hiddenObject)
    {
        // Calling this again after setup only stops the effect.
        if (_init)
        {
            Stop();
            return;
        }
        _init = true;
        ShipParticle = GetComponent<ParticleSystem>();
        _hideObject = hiddenObject;
        _ship = transform.root;
        _pos = transform.localPosition;
        _rot = transform.localEulerAngles;
        // With no hidden parent to park under, the effect destroys itself.
        if (_hideObject != null)
        {
            transform.parent = _hideObject;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        gameObject.SetActive(false);
    }

    public void Play(int duration)
    {
        if (!_init)
        {
            return;
        }
        if (MonoSingleton<TimeSystem>.Instance==null)
        {
            return;
        }
        // An m_ClockId of -1 means no alarm is registered; otherwise the old alarm is removed
        // before the same clock object is registered again, so only one alarm is pending at a
        // time.
        if (m_ClockId == -1)
        {
            _clock = new TimeSystem.AlarmClock();
            _clock.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;//闹钟的Timing类型是按结束时点来
            _clock.AlarmTime = duration;
            _clock.TimeUpCallback = StopParticleSystem;//时间到时的执行delegate
            _clock.RemoveAlarmCallback = RemoveClock;
            m_ClockId = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref _clock);//添加闹钟到系统里
        }
        else
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(m_ClockId);
            _clock.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;//闹钟的Timing类型是按结束时点来
            _clock.AlarmTime = duration;
            _clock.TimeUpCallback = StopParticleSystem;//时间到时的执行delegate
            _clock.RemoveAlarmCallback = RemoveClock;
            m_ClockId = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref _clock);//添加闹钟到系统里
        }

        // Cancels a CloseParticle still pending from an earlier Stop, so it cannot deactivate the
        // effect that is starting again.
        StopAllCoroutines();
        ShipParticle.Stop();
        // Restores the pose recorded in Initialization, relative to the ship root.
        transform.SetParent(_ship);
        transform.localPosition = _pos;
        transform.localEulerAngles = _rot;
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (!ShipParticle.isPlaying)
        {
            ShipParticle.Play();
        }
    }

    public void OnDestroy()
    {
        // Removes an alarm that is still registered, so its callbacks no longer point at this
        // destroyed object.
        if (MonoSingleton<TimeSystem>.Instance == null || m_ClockId < 0)
        {
            return;
        }
        MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(m_ClockId);
    }

    public void Stop()
    {
        // Emission stops at once, while CloseParticle waits 0.5 seconds before deactivating; an
        // inactive effect is left untouched.
        if (gameObject.activeSelf)
        {
            ShipParticle.Stop();
            transform.parent = _hideObject;
            StartCoroutine(CloseParticle());
        }
    }

    IEnumerator CloseParticle()
    {
        yield return new WaitForSeconds(0.5f);

        gameObject.SetActive(false);
    }

    public void StopParticleSystem(double t, object extraArg)
    {
        Stop();
    }

    public void RemoveClock(int id)
    {
        // The stored ID is cleared only when it matches, so removing an older alarm leaves a newer
        // alarm's ID in place.
        if (id == m_ClockId)
        {
            m_ClockId = -1;
        }
        Stop();
    }

    public void RevivedStopParticle()
    {
        // With no pending alarm there is nothing to cancel, and the effect is left as it is.
        if (m_ClockId == -1)
        {
            return;
        }
        MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(m_ClockId);
        m_ClockId = -1;
        Stop();
    }
}
