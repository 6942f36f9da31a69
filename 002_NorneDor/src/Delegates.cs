using UnityEngine;

/// <summary>
/// Delegates shared by the game: EventClass signals, MessageBox buttons, touch input and the
/// TimeSystem alarm callbacks.
/// </summary>
public delegate void DelegateVoid();

public delegate void DelegateFloat(float value);

public delegate void DelegateTrans(Transform trans);

public delegate void DelegatePay(ZenPayInfo payInfo);

public delegate void DelegateSessionData(SessionData sd);

/// <summary>
/// A MessageBox OK/cancel handler; returning false keeps the box open.
/// </summary>
public delegate bool VoidDelegate();

public delegate void TouchDownReponse(int id, int fingerId, Vector3 position, bool isOverUI);

public delegate void TouchUpReponse(int id, int fingerId, Vector3 position, bool isOverUI);

public delegate void TouchMoveReponse(int id, int fingerId, Vector3 position, Vector3 deltaPos, bool isOverUI);

/// <summary>
/// Alarm tick and time-up handler: the seconds left to the alarm time and the clock's TimeUpArg.
/// </summary>
public delegate void TimerDelegate(double timeLeft, object extraArg);

/// <summary>
/// Called with the clock's ID when an alarm leaves the TimeSystem.
/// </summary>
public delegate void RemoveTimerDelegate(int id);
