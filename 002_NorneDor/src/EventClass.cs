/*
 * Runs a static event hub for the whole game. The public delegate fields are assigned and invoked
 * directly by other code. The two private dictionaries each map a server-to-client event code to
 * one combined callback chain. Normal listeners and error listeners for the same code are stored
 * apart, so TriggerEvent and TriggerErrorEvent reach only their own set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class EventClass
{
    public static DelegateVoid OnSdkLogin;
    public static DelegateVoid OnSdkLoginError;
    public static DelegateVoid OnSdkLoginCancel;

    public static DelegateVoid OnSdkSwitchCount;
    public static DelegateVoid OnSdkSwitchCountError;
    public static DelegateVoid OnSdkSwitchCountCancel;

    public static DelegatePay OnSdkPay;
    public static DelegatePay OnSdkPayError;
    public static DelegatePay OnSdkPayCancel;

    public static DelegateVoid OnCheckNewVersionAPKFinished;

    public static DelegateVoid OnChangeScene;

    public static DelegateInt OnInputChange;

    public static DelegateVoid OnBundlesLoaded;

    public static DelegateFloat OnSliderValueChange;
    public static DelegateFloat OnDragUIPosChange;
    public static DelegateVoid OnTutorialFinished;
    public static DelegateInt OnMusicSwitchChange;
    public static DelegateInt OnAudioSwitchChange;
    public static DelegateInt OnQualityChange;

    public static DelegateVoid OnTeamShipChanged;
    public static DelegateVoid OnTeamChanged;
    public static DelegateInt OnChangeTeamLeader;
    public static DelegateInt OnMenuChatSwitchChange;
    public static DelegateInt OnBattleChatSwitchChange;

    public static DelegateInt OnClickedTechTreeShipItem;
    public static DelegateTrans OnClickedTechTreeShipItemTrans;

    /// <summary>
    /// Each code maps to one multicast delegate. When the last callback is removed, Delegate.Remove
    /// leaves the key holding null, which the trigger methods test for.
    /// </summary>
    private static Dictionary<SToCEventCode, DelegateSessionData> _eventDic = new Dictionary<SToCEventCode, DelegateSessionData>();
    private static Dictionary<SToCEventCode, DelegateSessionData> _errorEventDic = new Dictionary<SToCEventCode, DelegateSessionData>();
    public static void AddListener(SToCEventCode type, DelegateSessionData callback)
    {
        if (_eventDic.ContainsKey(type))
        {
            // Combine keeps duplicates: adding the same callback twice makes one trigger call it
            // twice, and one Remove call drops only one copy.
            _eventDic[type] = (DelegateSessionData) Delegate.Combine(_eventDic[type], callback);
        }
        else
        {
            _eventDic.Add(type, callback);
        }
    }

    public static void RemoveListener(SToCEventCode type, DelegateSessionData callback)
    {
        // A code that never had a listener only logs a warning. A callback missing from an
        // existing chain leaves the chain unchanged.
        if (_eventDic.ContainsKey(type))
        {
            _eventDic[type] = (DelegateSessionData) Delegate.Remove(_eventDic[type], callback);
        }
        else
        {
            Debug.LogWarning("There is no callback: " + callback + " to remove!!");
        }
    }

    public static void AddErrorListener(SToCEventCode type, DelegateSessionData callback)
    {
        if (_errorEventDic.ContainsKey(type))
        {
            _errorEventDic[type] = (DelegateSessionData) Delegate.Combine(_errorEventDic[type], callback);
        }
        else
        {
            _errorEventDic.Add(type, callback);
        }
    }

    public static void RemoveErrorListener(SToCEventCode type, DelegateSessionData callback)
    {
        if (_errorEventDic.ContainsKey(type))
        {
            _errorEventDic[type] = (DelegateSessionData) Delegate.Remove(_errorEventDic[type], callback);
        }
        else
        {
            Debug.LogWarning("There is no callback: " + callback + " to remove!!");
        }
    }

    public static void TriggerEvent(SToCEventCode type, SessionData sd)
    {
        // Listeners run synchronously in the order they were added; a code with no entry or a null
        // chain is silently ignored.
        if (_eventDic.ContainsKey(type) && (_eventDic[type] != null))
        {
            _eventDic[type](sd);
        }
    }

    /// <summary>
    /// TriggerEvent for callers that name the data type; the listeners get it as SessionData.
    /// </summary>
    public static void TriggerEvent<T>(SToCEventCode type, T sd) where T : SessionData
    {
        // With an argument typed T, this call would bind to this generic method again and recurse.
        // The cast to SessionData makes the non-generic overload the better match.
        TriggerEvent(type, (SessionData)sd);
    }

    /// <summary>
    /// Only callbacks added through AddErrorListener run here, never those added with AddListener
    /// for the same code.
    /// </summary>
    public static void TriggerErrorEvent(SToCEventCode type, SessionData sd)
    {
        if (_errorEventDic.ContainsKey(type) && (_errorEventDic[type] != null))
        {
            _errorEventDic[type](sd);
        }
    }
}
