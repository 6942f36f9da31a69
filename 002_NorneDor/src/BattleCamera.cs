using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The battle camera. It follows the observed ship (NFLSceneManager.observer) from behind at the
/// face angle (its yaw) and looks down at the aim point, the point of the sea the aim distance
/// ahead of the ship: the steeper the camera, the nearer the aim point. While the observed ship is
/// the player's, the player's ship aims where the camera looks (its faceAngle and shootAngle).
/// zoomValue runs from 0 (far, wide view) to 1 (near, the telescope's narrow view).
/// Dragging a finger over the battle turns the camera (sideways) and moves the aim point
/// (up and down) at the player's sensitivity setting, once rotation is on (StartCameraRotate); in
/// the limited mode only turning is allowed. The auto aim (IsAutoAim) keeps the camera on the
/// locked target's lead point, and IsAutoToShowMakerHp turns it once toward the locked target;
/// both take AutoTurnTime to settle, counted from ResetTime, and a drag ends them.
/// </summary>
public class BattleCamera : MonoBehaviour
{
    public static BattleCamera _ins;
    /// <summary>
    /// The point the camera follows: the observed ship's position.
    /// </summary>
    public static Vector3 CameraFocusPoint;
    /// <summary>
    /// The far end of the aim distance, as on the ruler (RulerControl): 50 km, each km
    /// Wars_Values.DistanceRate world units; the near end is 1 km.
    /// </summary>
    public const float RULER_MAX_KM = 50f;
    public const float RULER_MIN_PERCENT = 0.02f;

    public Camera cam;
    public float zoomValue;
    public bool IsCamtoNear;
    public bool IsAutoAim;
    public bool IsAutoToShowMakerHp;
    public bool canRotate = true;

    public float FarDistance = 60f;         //zoom 0 时镜头在关注点后方的距离
    public float NearDistance = 15f;        //zoom 1 时
    public float FarHeight = 25f;           //zoom 0 时镜头的高度
    public float NearHeight = 8f;
    public float MaxFieldOfView = 60f;      //zoom 0
    public float MinFieldOfView = 15f;      //zoom 1
    public float DegreesPerPixel = 0.02f;   //乘以灵敏度（NFLSensitivity）
    public float AutoTurnTime = 0.5f;
    public GameObject CutShipPanel;         //本船沉没后切换观察的船

    protected float _faceAngle;
    protected float _aimDistance;
    protected float _autoTime;
    protected bool _rotateLimit;
    protected bool _rotateBeforeLimit;
    protected int _fingerId = -1;
    private bool _faceAngleSet;
    private bool _lastAutoAim;
    private bool _lastAutoShowHp;
    private Wars_ShipLocalValue _lastObserver;
    private TouchInputSystem _input;

    protected virtual void Awake()
    {
        _ins = this;
        if (cam == null)
        {
            cam = Camera.main;
        }
        _aimDistance = MinAimDistance;
        _input = gameObject.GetComponent<TouchInputSystem>();
        if (_input == null)
        {
            _input = gameObject.AddComponent<TouchInputSystem>();
        }
        _input.OnTouchDown += OnTouchDown;
        _input.OnTouchMove += OnTouchMove;
        _input.OnTouchUp += OnTouchUp;
        if (CutShipPanel != null)
        {
            UGUIListener.Get(CutShipPanel).onClick += OnClickCutShip;
        }
    }

    protected virtual void OnDestroy()
    {
        if (_ins == this)
        {
            _ins = null;
        }
        if (_input != null)
        {
            _input.OnTouchDown -= OnTouchDown;
            _input.OnTouchMove -= OnTouchMove;
            _input.OnTouchUp -= OnTouchUp;
        }
        if (CutShipPanel != null)
        {
            UGUIListener.Get(CutShipPanel).onClick -= OnClickCutShip;
        }
    }

    public float MaxAimDistance
    {
        get { return RULER_MAX_KM * Wars_Values.DistanceRate; }
    }

    public float MinAimDistance
    {
        get { return RULER_MIN_PERCENT * RULER_MAX_KM * Wars_Values.DistanceRate; }
    }

    /// <summary>
    /// World distance from the observed ship to the point the camera looks at.
    /// </summary>
    public float AimDistance
    {
        get { return _aimDistance; }
    }

    #region static interfaces
    public static float GetCameraFaceAngle()
    {
        if (_ins == null)
            return 0f;
        return _ins._faceAngle;
    }

    public static void SetCameraFaceAngle(float angle)
    {
        if (_ins == null)
            return;
        _ins._faceAngle = Mathf.Repeat(angle, 360f);
        _ins._faceAngleSet = true;
    }

    public static void SetZoomValue(float value)
    {
        if (_ins == null)
            return;
        _ins.zoomValue = Mathf.Clamp01(value);
    }
    #endregion

    /// <summary>
    /// Sets the aim distance as a part of the ruler: 0.02 (1 km) to 1 (50 km). The camera's pitch
    /// follows.
    /// </summary>
    public void DistanceToCameraAngle(float percent)
    {
        _aimDistance = Mathf.Clamp(percent, RULER_MIN_PERCENT, 1f) * MaxAimDistance;
    }

    public void StartCameraRotate()
    {
        canRotate = true;
    }

    public void StopCameraRotate()
    {
        canRotate = false;
        _fingerId = -1;
    }

    /// <summary>
    /// Lets the player turn the camera, but not move the aim point, until StopCameraRotateLimit,
    /// which puts rotation back as it was.
    /// </summary>
    public void StartCameraRotateLimit()
    {
        if (!_rotateLimit)
        {
            _rotateBeforeLimit = canRotate;
        }
        _rotateLimit = true;
        canRotate = true;
    }

    public void StopCameraRotateLimit()
    {
        if (!_rotateLimit)
            return;
        _rotateLimit = false;
        canRotate = _rotateBeforeLimit;
        _fingerId = -1;
    }

    /// <summary>
    /// Starts the settling time of an automatic turn again.
    /// </summary>
    public void ResetTime()
    {
        _autoTime = 0f;
    }

    /// <summary>
    /// Gives the auto aim its target: the locked one, else the nearest enemy the player can see and
    /// lock (visible, afloat, in range, not behind land), which is locked. With none, auto aim
    /// goes off.
    /// </summary>
    public void SetAutoLockAim()
    {
        _autoTime = 0f;
        if (TargetingSystem.GetLockedTarget() != null)
            return;
        Wars_ShipLocalValue player = NFLSceneManager.player;
        Wars_ShipLocalValue nearest = null;
        if (player != null)
        {
            List<Wars_ShipLocalValue> enemies = TargetingSystem.GetEnimyPlayerTargetList(player.playerTeam);
            for (int i = 0; i < enemies.Count; i++)
            {
                Wars_ShipLocalValue ship = enemies[i];
                if (ship == null || ship.sunk || !ship.isShipVisible)
                    continue;
                if (!TargetingSystem.CheckInsideEffectiveRange(ship.CameraDistance, ship.Conceal))
                    continue;
                if (TargetingSystem.CheckShipIsBlockByMountin(ship))
                    continue;
                if (nearest == null || ship.CameraDistance < nearest.CameraDistance)
                    nearest = ship;
            }
        }
        if (nearest == null)
        {
            IsAutoAim = false;
            return;
        }
        TargetingSystem.SetLockTarget(nearest);
    }

    /// <summary>
    /// Shown while the player's ship is sunk: each click on the panel moves the view to the next
    /// ship of the player's team that is still afloat.
    /// </summary>
    public void ShowCutShipPanel()
    {
        if (CutShipPanel != null && !CutShipPanel.activeSelf)
        {
            CutShipPanel.SetActive(true);
        }
    }

    private void OnClickCutShip(GameObject obj)
    {
        Wars_ShipLocalValue player = NFLSceneManager.player;
        if (player == null)
            return;
        List<Wars_ShipLocalValue> team = TargetingSystem.GetPlayerTeamTargetList(player.playerTeam);
        int current = team.IndexOf(NFLSceneManager.observer);
        for (int i = 1; i <= team.Count; i++)
        {
            Wars_ShipLocalValue ship = team[(current + i + team.Count) % team.Count];
            if (ship != null && !ship.sunk && ship != player)
            {
                NFLSceneManager.observer = ship;
                return;
            }
        }
    }

    #region touch
    private void OnTouchDown(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (isOverUI || _fingerId != -1)
            return;
        _fingerId = fingerId;
    }

    private void OnTouchMove(int id, int fingerId, Vector3 position, Vector3 deltaPos, bool isOverUI)
    {
        if (fingerId != _fingerId || !canRotate)
            return;
        IsAutoAim = false;
        IsAutoToShowMakerHp = false;
        float degrees = DegreesPerPixel * PlayerPrefs.GetFloat("NFLSensitivity", 5f);
        _faceAngle = Mathf.Repeat(_faceAngle + deltaPos.x * degrees, 360f);
        if (!_rotateLimit)
        {
            // Dragging up raises the view, which moves the aim point farther out.
            SetPitch(GetPitch() - deltaPos.y * degrees);
        }
    }

    private void OnTouchUp(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (fingerId == _fingerId)
        {
            _fingerId = -1;
        }
    }
    #endregion

    private float CurrentDistance
    {
        get { return Mathf.Lerp(FarDistance, NearDistance, zoomValue); }
    }

    private float CurrentHeight
    {
        get { return Mathf.Lerp(FarHeight, NearHeight, zoomValue); }
    }

    /// <summary>
    /// The camera's downward angle in degrees: it sits CurrentHeight up and CurrentDistance
    /// behind the focus and looks at the aim point.
    /// </summary>
    private float GetPitch()
    {
        return Mathf.Atan2(CurrentHeight, CurrentDistance + _aimDistance) * Mathf.Rad2Deg;
    }

    private void SetPitch(float pitch)
    {
        float farthest = Mathf.Atan2(CurrentHeight, CurrentDistance + MaxAimDistance) * Mathf.Rad2Deg;
        float nearest = Mathf.Atan2(CurrentHeight, CurrentDistance + MinAimDistance) * Mathf.Rad2Deg;
        pitch = Mathf.Clamp(pitch, farthest, nearest) * Mathf.Deg2Rad;
        // height / tan(pitch) is the ground distance from the camera to where it looks.
        _aimDistance = Mathf.Clamp(CurrentHeight * Mathf.Cos(pitch) / Mathf.Sin(pitch) - CurrentDistance, MinAimDistance, MaxAimDistance);
    }

    void LateUpdate()
    {
        zoomValue = Mathf.Clamp01(zoomValue);
        Wars_ShipLocalValue observer = NFLSceneManager.observer != null ? NFLSceneManager.observer : NFLSceneManager.player;

        if (CutShipPanel != null && CutShipPanel.activeSelf && (NFLSceneManager.player == null || !NFLSceneManager.player.sunk))
        {
            CutShipPanel.SetActive(false);
        }

        // A new ship to follow is looked at from behind, unless a direction was just given.
        if (observer != _lastObserver)
        {
            _lastObserver = observer;
            if (observer != null && !_faceAngleSet)
            {
                _faceAngle = Mathf.Repeat(observer.transform.eulerAngles.y, 360f);
            }
        }
        _faceAngleSet = false;

        if ((IsAutoAim && !_lastAutoAim) || (IsAutoToShowMakerHp && !_lastAutoShowHp))
        {
            _autoTime = 0f;
        }
        _lastAutoAim = IsAutoAim;
        _lastAutoShowHp = IsAutoToShowMakerHp;

        if (observer == null)
            return;
        CameraFocusPoint = observer.transform.position;

        if (IsAutoAim || IsAutoToShowMakerHp)
        {
            AutoTurn();
        }

        float yaw = _faceAngle * Mathf.Deg2Rad;
        Vector3 forward = new Vector3(Mathf.Sin(yaw), 0f, Mathf.Cos(yaw));
        Vector3 focus = new Vector3(CameraFocusPoint.x, 0f, CameraFocusPoint.z);
        Vector3 aimPoint = focus + forward * _aimDistance;
        if (cam != null)
        {
            Vector3 camPos = focus - forward * CurrentDistance + Vector3.up * CurrentHeight;
            cam.transform.position = camPos;
            cam.transform.rotation = Quaternion.LookRotation(aimPoint - camPos);
            cam.fieldOfView = Mathf.Lerp(MaxFieldOfView, MinFieldOfView, zoomValue);
        }

        if (observer == NFLSceneManager.player && !observer.sunk)
        {
            observer.faceAngle = _faceAngle;
            observer.shootAngle = _aimDistance;
        }
    }

    /// <summary>
    /// Eases the camera onto the locked target: toward its lead point for the auto aim, toward the
    /// ship itself (direction only) to show its marker, which ends once the camera faces it.
    /// </summary>
    private void AutoTurn()
    {
        Wars_ShipLocalValue target = TargetingSystem.GetLockedTarget();
        if (target == null || target.sunk)
        {
            IsAutoAim = false;
            IsAutoToShowMakerHp = false;
            return;
        }
        Vector3 aim = target.transform.position;
        if (IsAutoAim && TargetingSystem.USE_PREAIM && TargetingSystem.GetPreAimPosition() != Vector3.zero)
        {
            aim = TargetingSystem.GetPreAimPosition();
        }
        Vector3 toAim = new Vector3(aim.x - CameraFocusPoint.x, 0f, aim.z - CameraFocusPoint.z);
        if (toAim == Vector3.zero)
            return;
        float targetAngle = Mathf.Atan2(toAim.x, toAim.z) * Mathf.Rad2Deg;

        _autoTime += Time.deltaTime;
        float t = AutoTurnTime > 0f ? Mathf.Clamp01(_autoTime / AutoTurnTime) : 1f;
        _faceAngle = Mathf.Repeat(Mathf.LerpAngle(_faceAngle, targetAngle, t), 360f);
        if (IsAutoAim)
        {
            _aimDistance = Mathf.Clamp(Mathf.Lerp(_aimDistance, toAim.magnitude, t), MinAimDistance, MaxAimDistance);
        }
        else if (Mathf.Abs(Mathf.DeltaAngle(_faceAngle, targetAngle)) < 1f)
        {
            IsAutoToShowMakerHp = false;
        }
    }
}
