/*
 * Tracks lockable ships by team, gives each one a screen marker, and chooses which enemy is
 * locked. A lock comes from a tap on a ship or from a periodic automatic pick of the visible enemy
 * nearest the camera's forward direction. A single static instance, set in Awake, backs the static
 * helpers. The touch handlers follow one finger and pick a target on release. FixedUpdate draws a
 * lead indicator and a line toward where the locked target will be after the current gun's flight
 * time, and stores a distance that GetAssistRange hands out for aim assist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using System.Collections.Generic;


public class TargetingSystem : MonoBehaviour
{
    public bool IsTargetedArea = false;
    /// <summary>
    /// Accumulates seconds in Update; the automatic lock pass needs at least 0.5 and resets it, and
    /// SetLockedTarget(null) also resets it, delaying the next pass.
    /// </summary>
    private float _checkLockerTime;
    public static bool USE_PREAIM = true;                //적 선상 UI 
    public static bool FULL_SIGHT = true;                //완전보급 해제여부
    public static bool SelfLock = true;                //시야확보 함선 자동 락온 설정
    public Transform MarkerParent;
    public TargetMarker markerObject;
    public Sprite[] TargetShipHullIcon;

    public Camera cam;

    public Wars_ShipLocalValue LockedTarget;                       //UI에 들어갈 타깃! 
    private Transform _autoLockTarget;                   //타겟 메뉴에서 설정해놨는지 매번 검사하지 않기 위해 필요.

    //마커 모음
    public Dictionary<Wars_ShipLocalValue, TargetMarker> _targets;            //장비있는 함선 어중간한거 말고...
    /// <summary>
    /// Indexed by playerTeam, with two lists, so a registered ship's team must be 0 or 1.
    /// </summary>
    public List<Wars_ShipLocalValue>[] _ships;

    /// <summary>
    /// Set in Awake and nulled in OnDestroy; CheckShipIsBlockByMountin, GetTarGetMarker and the
    /// SetIsOverRange methods read it without a check, so they must only run while an instance is
    /// alive.
    /// </summary>
    public static TargetingSystem _ins;

    //수동적인 편의시스템.
    public Image PreAim;
    public Image PreAimLine;

    /// <summary>
    /// Set when the flight time comes back negative; while set, both indicator images stay parked
    /// off-screen until CheckOverRangeAllTime seconds pass or a SetIsOverRange method clears it.
    /// </summary>
    bool IsOverRange = false;
    /// <summary>
    /// Fed back into its own calculation on the next physics step, so the lead estimate converges
    /// over several steps.
    /// </summary>
    public float FlyTime;
    public Vector3 pointer;
    private float _dis;
    private Vector2 _preA;
    private Vector2 _preL;
    private Vector3 _normal;
    private float _angle;
    private float _assistRate;   // 조준보정 레이트
    private bool _isPreAim;
    public static bool AIMING_ASSIST = true;

    float CheckOverRangeTime;
    float CheckOverRangeAllTime = 3f; //적이 시야에서 벗어났을 때 사선을 지우지 않고 UI를 계속 유지하는 시간
    private void Awake()
    {

        _ins = this;
        _targets = new Dictionary<Wars_ShipLocalValue, TargetMarker>();
        _ships = new List<Wars_ShipLocalValue>[2];
        for (int i = 0; i < _ships.Length; i++)
            _ships[i] = new List<Wars_ShipLocalValue>();

        // Must exist before RegistTouchInput, which calls GetComponent<TouchInputSystem>() and
        // subscribes without a null check.
        if (gameObject.GetComponent<TouchInputSystem>() == null)
            gameObject.AddComponent<TouchInputSystem>();

        RegistTouchInput();
        if (gameObject.GetComponent<ControlStatus>() == null)
            gameObject.AddComponent<ControlStatus>();
        // Cached camera whose position sets the ray length in CheckShipIsBlockByMountin.
        cam = Camera.main;
    }

    private void OnDestroy()
    {
        _ins = null;
        UnRegistTouchInput();
        _targets.Clear();
    }

    public void ClearTargets()
    {
        // Runs before _targets is cleared so the previous target's marker can still hide its
        // details.
        SetLockedTarget(null);
        _targets.Clear();
        for (int i = 0; i < _ships.Length; i++)
            _ships[i].Clear();

        // Destroys every child of MarkerParent. The team lists are emptied along with the markers.
        foreach (Transform temp in MarkerParent)
        {
            if (temp != null)
            {
                Destroy(temp.gameObject);
            }
        }

    }

    private void RegistTouchInput()
    {//Input - register touch handlers

        gameObject.GetComponent<TouchInputSystem>().OnTouchDown += CheckMouseClick;
        gameObject.GetComponent<TouchInputSystem>().OnTouchMove += CheckMouseMoved;
        gameObject.GetComponent<TouchInputSystem>().OnTouchUp += MouseUpCheck;
    }

    private void UnRegistTouchInput()
    {//Input - unregister touch handlers
        gameObject.GetComponent<TouchInputSystem>().OnTouchDown -= CheckMouseClick;
        gameObject.GetComponent<TouchInputSystem>().OnTouchMove -= CheckMouseMoved;
        gameObject.GetComponent<TouchInputSystem>().OnTouchUp -= MouseUpCheck;
    }

    public LODGroup testRen;
    public float isV;

    /// <summary>
    /// -1 means no finger is tracked; only the first touch that starts outside UI is followed.
    /// </summary>
    public int _touchID = -1;
    public float _touchTimer;

    public float checkTouchedTimer;
    public int _touched;

    public Vector3 lastPos = Vector3.zero;
    public Vector3 TargetedPos = Vector3.zero;
    /// <summary>
    /// Summed drag distance; at 50 or more the touch is dropped, so releasing after a drag picks
    /// nothing.
    /// </summary>
    public float _touchDis;

    void Update()
    {
        if (testRen != null)
        {
            isV = testRen.size;
        }
        _checkLockerTime += Time.deltaTime;
        // The pass also needs an even frame, so it can run one frame after 0.5 s. A successful tap
        // sets IsAutoToShowMakerHp, which pauses automatic locking until a drag clears it in
        // CheckMouseMoved.
        if (FULL_SIGHT && SelfLock && _checkLockerTime >= 0.5f && !BattleCamera._ins.IsAutoAim && !BattleCamera._ins.IsAutoToShowMakerHp && Time.frameCount % 2 == 0)
        {
            _checkLockerTime = 0f;
            // Must come first: AutoLockTarget reads the camera position, direction and enemy team
            // it snapshots.
            SetMultiThreadValue();
            AutoLockTarget();          // 자동조준
            // Applies the index chosen above; -1 clears the lock.
            LockAutoLockTarget();                  // 자동적으로 타겟팅       
        }
        //reset touch state after a second
        CheckTouchvalidTime();

        if (LockedTarget != null && LockedTarget.sunk) //if targeted ship sunk, cancel lock on.
            CancelCurrentLock();
    }


    void FixedUpdate()
    {
        // Reset each step and set true only when the indicator is actually computed.
        _isPreAim = false;


        if (USE_PREAIM)
        {
            if (LockedTarget != null && PreAim != null && PreAimLine != null && NFLSceneManager.player != null)
            {
                //번아웃 UI 브랜치에 와서 별짓을 다 했는데, 걍 안되면 걍 이렇게 구할 수 밖에
                Vector3 targetDir = LockedTarget.transform.forward; //우현/좌현 이동 확인
                // The locked ship must carry a Rigidbody.
                Vector3 targetVelocity = LockedTarget.GetComponent<Rigidbody>().velocity;
                Vector3 lastTargetVelocity = targetDir * targetVelocity.magnitude; //우현+우현의 경우 올바르지 않은 벡터가 나온다.
                lastTargetVelocity.y = 0f;
                // The player position is flattened to y=0, and the distance is measured to the
                // target advanced by the previous FlyTime. On the water plane, a target 100 units
                // straight ahead moving away at 5 units/s with a previous FlyTime of 2 gives a
                // measured distance of 110.
                Vector3 AstPos = NFLSceneManager.player.transform.position;
                AstPos.y = 0;
                //마지막의 UpdateShootFlyTime은 적과 쏘는 유닛 사이의 거리를 파악해서 재계산함
                FlyTime = WeaponControl.GetCurrentSetGun().GetShootTime(Vector3.Distance(AstPos, LockedTarget.transform.position + lastTargetVelocity * FlyTime));


                //오버레이 기준 보정
                if (!IsOverRange)
                {
                    // A negative flight time is treated as out of range: both images are moved to
                    // -100 times the indicator width on every axis instead of being disabled, and
                    // aim assist is cleared.
                    if (FlyTime < 0f)
                    {
                        //시간으로 잡으면 선상 여부를 어렴풋이 파악할 수 있는지라 화면상의 공간으로 잡아줌
                        PreAimLine.rectTransform.position = PreAim.rectTransform.position = Vector3.one * -100f * PreAim.rectTransform.rect.width;
                        IsOverRange = true;
                        _aimAssistRange = -1;
                    }
                    else
                    {
                        _isPreAim = true;
                        // The marker's IsBlockByMountin flag is refreshed by
                        // CheckShipIsBlockByMountin.
                        if (_targets.ContainsKey(LockedTarget) && _targets[LockedTarget].IsBlockByMountin)
                        {
                            PreAim.gameObject.SetActive(false);
                            PreAimLine.gameObject.SetActive(false);
                        }
                        else
                        {
                            // The visibility check below can still turn the images off again in
                            // the same step.
                            if (!PreAim.gameObject.activeSelf)
                            {
                                PreAim.gameObject.SetActive(true);
                                PreAimLine.gameObject.SetActive(true);
                                _aimAssistRange = -1;
                            }
                        }
                        if (!LockedTarget.isShipVisible)
                        {
                            PreAim.gameObject.SetActive(false);
                            PreAimLine.gameObject.SetActive(false);
                            _aimAssistRange = -1;
                        }

                        // Unlike the flight-time estimate, which uses heading times speed, the
                        // predicted point uses the real velocity, projected to y=0.
                        pointer = LockedTarget.transform.position + LockedTarget.GetComponent<Rigidbody>().velocity * FlyTime;
                        pointer.y = 0;
                        PreAim.rectTransform.position = Camera.main.WorldToScreenPoint(pointer);
                        // Z is zeroed so the image stays on the canvas plane.
                        PreAim.rectTransform.position = new Vector3(PreAim.rectTransform.position.x, PreAim.rectTransform.position.y, 0f);

                        // Example: a CameraDistance of 10 gives 1 - 0.5 = 0.5, which widens the
                        // tolerance below by 5.
                        _assistRate = 1 - Mathf.Clamp01((LockedTarget.CameraDistance - 5) / 10f); // 카메라랑 타겟사이의 거리가 5이하면 최대보정, 15이상이면 보정없이 조준 

                        if (AIMING_ASSIST && PreAim.gameObject.activeSelf)
                        {
                            // The indicator's local position must lie within half its size plus
                            // the assist margin of the parent's origin on both axes; for a size of
                            // 40 and a rate of 0.5 that is 25 each way.
                            if (Mathf.Abs(PreAim.rectTransform.localPosition.x) <= PreAim.rectTransform.sizeDelta.x * 0.5f + _assistRate * 10 && Mathf.Abs(PreAim.rectTransform.localPosition.y) <= PreAim.rectTransform.sizeDelta.y * 0.5f + _assistRate * 10)   //시점이 이동지점에 원거리에 있을경우 보정량 늘림
                            {
                                _preA.x = AstPos.x;          // 내 위치
                                _preA.y = AstPos.z;
                                _preL.x = pointer.x;        // 목표 이동 지점
                                _preL.y = pointer.z;
                                // This world XZ distance from player to predicted point is what
                                // GetAssistRange returns.
                                _aimAssistRange = Vector2.Distance(_preA, _preL);         // 내 위치와 목표 이동지점의 거리 계산     
                            }
                            else
                            {
                                _aimAssistRange = -1;
                            }
                        }
                        else
                        {
                            _aimAssistRange = -1;
                        }


                        // The line starts at the target's current screen position and is stretched
                        // toward the indicator.
                        PreAimLine.rectTransform.position = Camera.main.WorldToScreenPoint(LockedTarget.transform.position);

                        _preA.x = PreAim.rectTransform.localPosition.x;
                        _preA.y = PreAim.rectTransform.localPosition.y;

                        _preL.x = PreAimLine.rectTransform.localPosition.x;
                        _preL.y = PreAimLine.rectTransform.localPosition.y;

                        _dis = Vector2.Distance(_preL, _preA);
                        _normal = (PreAim.rectTransform.localPosition - PreAimLine.rectTransform.localPosition).normalized;

                        // The angle is measured from the up axis, negated when the indicator lies
                        // to the right. For an indicator directly right, the normal is (1,0), Acos
                        // gives 90, this becomes -90, and the z rotation set below is -180.
                        _angle = Mathf.Acos(_normal.y) * Mathf.Rad2Deg * (_normal.x >= 0 ? -1 : 1);

                        _normal = Vector3.zero;
                        _normal.z = _angle - 90f;
                        // The length is the distance minus half the indicator width, so the line
                        // ends at the indicator's edge; the height is kept.
                        _preL.x = _dis - PreAim.rectTransform.sizeDelta.x * 0.5f;
                        _preL.y = PreAimLine.rectTransform.sizeDelta.y;
                        PreAimLine.rectTransform.eulerAngles = _normal;
                        PreAimLine.rectTransform.sizeDelta = _preL;
                    }
                }
                else
                {
                    //하... 안되는걸 어떻게 하겠어
                    if (CheckOverRangeTime >= CheckOverRangeAllTime)
                    {
                        // After CheckOverRangeAllTime seconds the flag drops, and the next step
                        // recomputes the flight time.
                        IsOverRange = false;
                        CheckOverRangeTime = 0;
                    }
                    pointer = LockedTarget.transform.position;
                    CheckOverRangeTime += Time.deltaTime;
                    PreAimLine.rectTransform.position = PreAim.rectTransform.position = Vector3.one * -100f * PreAim.rectTransform.rect.width;
                    _aimAssistRange = -1;
                }
            }
            else if (LockedTarget == null && PreAim != null && PreAimLine != null && PreAim.gameObject.activeSelf)
            {
                // Runs once after a lock ends, because the branch needs the image still active.
                PreAim.rectTransform.position = PreAimLine.rectTransform.position = Vector3.one * -100f * PreAim.rectTransform.rect.width;

                PreAim.gameObject.SetActive(false);
                PreAimLine.gameObject.SetActive(false);
                _aimAssistRange = -1;
            }
        }
    }


    /// <summary>
    /// Index into the enemy team's list, or -1 for none; written by AutoLockTarget and
    /// ResetLockTarget.
    /// </summary>
    private int _selected = -1;     // 자동조준으로 타겟팅할 함선

    private float m_AnimationTime = 3.5f; // 클릭워닝 재생시간
    public Animator ClickWoringEffect; // 클릭워닝 애니메이션
    Vector3 screenPos = Vector3.zero; // 클릭워닝솔 띄울 좌표
    bool IsWoring = false; // 클릭워닝이 발동중?
    float timeCost = 0f; // 클릭워팅 타임!
    Wars_ShipLocalValue CurrentWoringShip; // 클릭워닝 재생대상
    private void LateUpdate()
    {
        // The warning follows the tapped ship for m_AnimationTime seconds; timeCost only advances
        // inside SetClickWaring.
        if (IsWoring)
        {
            // 재생 시간을 넘지 않을떼까지 쉴드보이는 좌표로 갱신
            if (timeCost <= m_AnimationTime)
            {
                SetClickWaring(CurrentWoringShip);
            }
            else
            {
                timeCost = 0f;
                IsWoring = false;
                CurrentWoringShip = null;
                ClickWoringEffect.gameObject.SetActive(false);
            }
        }
        // 근데 이미 마커가 켜졌다?
        if (CurrentWoringShip != null && _targets[CurrentWoringShip].MarkerObject.gameObject.activeSelf)
        {
            // The warning is dropped early once the ship's own marker becomes visible.
            ClickWoringEffect.gameObject.SetActive(false);
            timeCost = 0f;
            IsWoring = false;
            CurrentWoringShip = null;
        }
    }

    public static TargetingSystem GetTargetingSystemIns()
    {
        if (_ins != null)
            return _ins; //static 보험.

        return new TargetingSystem();
    }

    /// <summary>
    /// Builds a new list joining every team list except the given index; the ships themselves are
    /// shared with the internal lists.
    /// </summary>
    public static List<Wars_ShipLocalValue> GetEnimyPlayerTargetList(int team)
    {
        List<Wars_ShipLocalValue> result = new List<Wars_ShipLocalValue>();
        if (_ins == null)
        {
            return result;
        }
        if (_ins._ships == null && _ins._ships.Length < team)
        {
            return result;
        }

        for (int i = 0; i < _ins._ships.Length; i++)
        {
            if (i != team)
            {
                result.AddRange(_ins._ships[i]);
            }
        }
        return result;
    }
    
    
    // 플레이어 함대원 리스트 받아옴
    public static List<Wars_ShipLocalValue> GetPlayerTeamTargetList(int team)
    {
        List<Wars_ShipLocalValue> result = new List<Wars_ShipLocalValue>();
        if (_ins == null)
        {
            return result;
        }
        if (_ins._ships == null && _ins._ships.Length < team)
        {
            return result;
        }
        // Only the list at the given index is copied, so an index outside the array gives an empty
        // list.
        for (int i = 0; i < _ins._ships.Length; i++)
        {
            if (i == team)
            {
                result.AddRange(_ins._ships[i]);
            }
        }
        return result;
    }

    public static bool SetLockTarget(Wars_ShipLocalValue t)
    {
        if (_ins != null)
            return _ins.SetLockedTarget(t);

        return false;
    }

    /// <summary>
    /// Returns false when t is already locked, so callers such as LockAutoLockTarget can tell
    /// whether the lock changed.
    /// </summary>
    public bool SetLockedTarget(Wars_ShipLocalValue t)
    {
        if (LockedTarget == t)
            return false;

        if (t != null && _targets.ContainsKey(t))
            _targets[t].ShowTargetDetails(true);
        if (LockedTarget != null && _targets.ContainsKey(LockedTarget))
            _targets[LockedTarget].ShowTargetDetails(false);

        if (t == null)
        {
            // Clearing the lock restarts the 0.5 s wait before the next automatic pass.
            _checkLockerTime = 0f;
        }

        LockedTarget = t;

        if (t != null)
        {
            // The remembered transform earns the +0.02 bonus in AutoLockTarget, which keeps the
            // same target.
            _autoLockTarget = t.transform;
        }
        else
            _autoLockTarget = null;

        return true;
    }

    public void CancelCurrentLock()
    {
        // Called from Update only while a lock exists; unlike SetLockedTarget it leaves
        // _checkLockerTime unchanged.
        if (_targets.ContainsKey(LockedTarget))
            _targets[LockedTarget].ShowTargetDetails(false);

        LockedTarget = null;
        _autoLockTarget = null;
    }

    public static void RegistLockableTarget(Wars_ShipLocalValue target)
    {
        if (_ins != null)
            _ins.RegistLockableTargetToSystem(target);
    }

    public static Wars_ShipLocalValue GetLockedTarget()
    {
        if (_ins == null)
            return null;

        return _ins.LockedTarget;
    }

    public void RegistLockableTargetToSystem(Wars_ShipLocalValue target)
    {
        // Repeat registrations are ignored, so each ship gets one marker.
        if (_targets.ContainsKey(target))
            return;

        if (MarkerParent == null)
        {
            Debug.LogError("TargetingSystem Error : MarkerParent is not set (Null)");
            return;
        }

        TargetMarker marker = null;
        if (markerObject != null) // 제작자에서 생성
            marker = Instantiate(markerObject.gameObject).GetComponent<TargetMarker>();
        else
            marker = (Wars_Values.LoadObject(LoadAssetType.objects, "TargetMarker") as GameObject).GetComponent<TargetMarker>(); // 소스로 생성

        // As the first sibling, the marker container is drawn before its siblings in the UI.
        MarkerParent.SetAsFirstSibling();

        //지정대상 타입에 따라 마커 변경. 
        marker.gameObject.SetActive(true);
        marker.GetComponent<RectTransform>().SetParent(MarkerParent);
        marker.MarkerObject.SetParent(MarkerParent);
        marker.MarkerObject.localScale = Vector3.one;

        // The icon is picked by shipData.type cast to int, so TargetShipHullIcon needs an entry
        // for each type value used.
        marker.SetTargetMarker(target, this, TargetShipHullIcon[(int)target.shipData.type]);

        _targets.Add(target, marker);
        // The ship's playerTeam selects the list, so it must be 0 or 1.
        _ships[target.playerTeam].Add(target);
    }

    private void CheckTouchvalidTime()
    {
        if (_touched > 0)
        {
            checkTouchedTimer += Time.deltaTime;
            if (checkTouchedTimer > 1f)
            {
                checkTouchedTimer = 0f;
                _touched = 0;
            }
        }

        // A touch held for a second or more is dropped, so a long press never selects.
        if (_touchID == -1) return;

        _touchTimer += Time.deltaTime;
        if (_touchTimer >= 1f)
        {
            _touchID = -1;
            _touchTimer = 0;
            _touchDis = 0;
            _touched = 0;
            checkTouchedTimer = 0f;
        }
    }

    private RaycastHit hit;
    private int layerMask = 1024;

    public void CheckMouseClick(int id, int fingerId, Vector3 position, bool isOverUI)
    {

        if (isOverUI) return; // UI에서 터치 걸러짐. ( true == overUI ), (false == inGameWorld)
        if (_touchID != -1) return;

        _touchID = fingerId;
        lastPos = position;
    }

    public void CheckMouseMoved(int id, int fingerId, Vector3 position, Vector3 deltaPos, bool isOverUI)
    {
        if (fingerId != _touchID || _touchID == -1) return;
        if (lastPos == position) return;

        // Any drag turns off IsAutoToShowMakerHp, letting Update's automatic locking resume.
        BattleCamera._ins.IsAutoToShowMakerHp = false;
        _touchDis += Vector3.Distance(position, lastPos);
        lastPos = position;

        // Example: three moves of 20 add up to 60, which drops the touch.
        if (_touchDis >= 50f)
        {
            _touchID = -1;
            _touchTimer = 0;
            _touchDis = 0;
            _touched = 0;
            checkTouchedTimer = 0f;
        }
    }


    // 락온변경은, 사선이 떠올라있을경우가 있기 때문에 사선다운후 락온이 변경된다.
    public void MouseUpCheck(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (fingerId != _touchID || _touchID == -1) return;
        if (Camera.main == null) return;
        // The hit collider's own GameObject must carry Wars_ShipLocalValue for the tap to count.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit, Mathf.Infinity, layerMask))
        {
            Wars_ShipLocalValue hitTarget = hit.transform.gameObject.GetComponent<Wars_ShipLocalValue>();
            if (hitTarget != null)
            {
                if (!hitTarget.isShipVisible) return; //자신의 스크린에 없는 대상 선택 불가
                if (CheckShipIsBlockByMountin(hitTarget)) return;//화면에서 산에 의해 막혀있으면 마커 설정 불가
                if (NFLSceneManager.player.playerTeam == hitTarget.playerTeam) return;//적을 선택한것이 아니면 잠금 불가
                // The range check scales the observer's sight by 1.5 minus conceal, with a floor
                // of 6.
                if (CheckInsideEffectiveRange(hitTarget.CameraDistance, hitTarget.Conceal))
                {
                    SetLockedTarget(hitTarget); //타겟 설정

                    BattleCamera._ins.IsAutoToShowMakerHp = true;
                    _autoLockTarget = hitTarget.transform; //'이전에 타겟으로 지정된 함선' 이라는 정보가 중요함. 갱신
                }
                else
                {
                    // When string 15015 is absent, an out-of-range tap does nothing visible.
                    if (Wars_Values.stringsDic.ContainsKey(15015))
                    {
                        if (hitTarget == null)
                            return;

                        if (!ClickWoringEffect.gameObject.activeSelf)
                            ClickWoringEffect.gameObject.SetActive(true);
                        IsWoring = true;
                        timeCost = 0f;
                        CurrentWoringShip = hitTarget;
                        ClickWoringEffect.Play(0);
                        MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(Wars_Values.stringsDic[15015]);
                    }
                }
            }
        }
        // The touch is cleared on every release, even when the ray misses.
        _touchID = -1;
        _touchTimer = 0;
        _touchDis = 0;
    }

    public void SetClickWaring(Wars_ShipLocalValue Ship)
    {
        timeCost += Time.deltaTime;
        screenPos = Camera.main.WorldToScreenPoint(Ship.transform.position + Vector3.up
            * (Ship.shipElements.clickBox.bounds.size.y * 0.5f + Ship.shipElements.clickBox.bounds.center.y));
        // The anchor is the click box's top edge above the ship, raised 15 pixels on screen.
        screenPos.y += 15f;
        ClickWoringEffect.transform.position = new Vector3(screenPos.x, screenPos.y, 0f);
    }

    Vector3 _CamPos;
    Vector3 _CamDir;
    int _selectedTarget;
    Wars_ShipLocalValue m_ShipInfo; //최적화 
    private void SetMultiThreadValue()
    {
        if (Camera.main != null)
        {
            _CamDir = Camera.main.transform.forward;
            _CamPos = Camera.main.transform.position;
        }
        // Example: team 0 gives enemy team 1, and team 1 gives 0.
        if (NFLSceneManager.player != null)
            _enemyTeam = Mathf.Abs(NFLSceneManager.player.playerTeam - 1);
    }

    private int _enemyTeam;

    /// <summary>
    /// Keeps the enemy with the largest dot product of camera forward and ship direction above
    /// 0.57. The current target's bonus gives hysteresis: a current target at 0.80 scores 0.82 and
    /// beats another ship at 0.81.
    /// </summary>
    private void AutoLockTarget()
    {
        Vector3 MaxTarget = Vector3.zero;
        float currentMin = 0.57f; //30도 차이가 나는 부분까진 봐준다... 하나면 하나 둘이면 둘 셋이면 셋...
        float objectAngle = 0.5f;
        _selected = -1;

        for (int i = 0; i < _ships[_enemyTeam].Count; i++)// 자동조준시 적팀형의 수만큼 반복
        {
            m_ShipInfo = _ships[_enemyTeam][i];
            if (m_ShipInfo.isShipVisible && !m_ShipInfo.sunk && CheckInsideEffectiveRange(m_ShipInfo.CameraDistance, m_ShipInfo.Conceal)) //1. 게임상에 눈에 보이는 시체 포함 함선 2. 침몰 안 한 놈.
            {
                if (CheckShipIsBlockByMountin(m_ShipInfo)) continue; //3. 시야 내 차단 없는 타겟 
                MaxTarget = m_ShipInfo.ShipPosition - _CamPos;

                MaxTarget.Normalize();
                objectAngle = Vector3.Dot(_CamDir, MaxTarget);
                if (_autoLockTarget == m_ShipInfo.transform) objectAngle += 0.02f;  // 마커 유지를 위한 보정치 
                if (objectAngle > currentMin)
                {
                    currentMin = objectAngle;
                    _selected = i;
                }
            }
        }
    }

    /// <summary>
    /// Layer mask for the occlusion raycast.
    /// </summary>
    private int m_Layer = 67108864;
    private Vector3 pos = Vector3.zero; //치명적으로 성능에 영향을 끼침.
    private Ray ray = new Ray();
    /// <summary>
    /// Casts a ray from the camera through the ship's viewport point, as long as the camera-to-ship
    /// distance; any hit on m_Layer marks the marker blocked. Unregistered ships return false. A
    /// blocked ship that is the auto-aim lock also ends auto aim and clears the lock.
    /// </summary>
    public static bool CheckShipIsBlockByMountin(Wars_ShipLocalValue m_Ship)
    {
        if (_ins._targets.ContainsKey(m_Ship) == false) return false;

        _ins.pos = Camera.main.WorldToViewportPoint(m_Ship.transform.position);
        // With z at 0 the ray starts at the camera's near plane.
        _ins.pos.z = 0f;
        _ins.ray = Camera.main.ViewportPointToRay(_ins.pos);

        if (Physics.Raycast(_ins.ray, Vector3.Distance(m_Ship.transform.position, _ins.cam.transform.position),
            _ins.m_Layer))
        {
            _ins._targets[m_Ship].IsBlockByMountin = true;
            if (BattleCamera._ins.IsAutoAim)
            {
                if (GetLockedTarget() == m_Ship)
                {
                    BattleCamera._ins.IsAutoAim = false;
                    SetLockTarget(null);
                }
            }
            return true;
        }
        else
        {
            _ins._targets[m_Ship].IsBlockByMountin = false;
            return false;
        }
    }

    /// <summary>
    /// Returns null for a ship that was never registered.
    /// </summary>
    public static TargetMarker GetTarGetMarker(Wars_ShipLocalValue shipinfo)
    {
        if (_ins._targets.ContainsKey(shipinfo) == false) return null;
        return _ins._targets[shipinfo];
    }

    /// <summary>
    /// Like AutoLockTarget, but it skips the visibility and terrain checks and takes 0.03 from the
    /// current target, favouring a different ship: a current target at 0.80 drops to 0.77 and loses
    /// to 0.78.
    /// </summary>
    private void ResetLockTarget()
    {
        Vector3 MaxTarget = Vector3.zero; //선도 차이
        float currentMin = 0.57f;
        float objectAngle = 0.5f;

        _selected = -1;

        for (int i = 0; i < _ships[_enemyTeam].Count; i++)
        {

            if (!_ships[_enemyTeam][i].sunk && CheckInsideEffectiveRange(_ships[_enemyTeam][i].CameraDistance, _ships[_enemyTeam][i].Conceal))
            {
                MaxTarget = _ships[_enemyTeam][i].ShipPosition - _CamPos;

                MaxTarget.Normalize();
                objectAngle = Vector3.Dot(_CamDir, MaxTarget);

                if (_autoLockTarget == (_ships[_enemyTeam][i]).transform)
                    objectAngle -= 0.03f;

                if (objectAngle > currentMin)
                {
                    currentMin = objectAngle;
                    _selected = i;
                }
            }
        }

        LockAutoLockTarget();
    }

    private void LockAutoLockTarget()
    {
        _selectedTarget = _selected;
        // The bounds check guards against the list shrinking after the index was chosen.
        if (_selectedTarget != -1 && _selectedTarget < _ships[_enemyTeam].Count)
        {
            // Updates _autoLockTarget only when the lock actually changed.
            if (SetLockedTarget(_ships[_enemyTeam][_selectedTarget]))
                _autoLockTarget = _ships[_enemyTeam][_selectedTarget].transform;
        }
        else
        {
            SetLockedTarget(null);
        }
    }

    //시야관련 체크...
    //거리에 따라(이징값) 마커수치 변경해줌
    public static bool CheckInsideEffectiveRange(float distance, float conceal)
    {
        // Without an observer, nothing counts as in range.
        if (NFLSceneManager.observer == null) return false;
        // Example: a sight of 10 with conceal 0.5 gives 10, and conceal 1.4 gives 1, which is
        // raised to 6.
        return distance <= Mathf.Max((NFLSceneManager.observer.EffectiveSightRange * (1.5f - conceal)), 6f);
    }

    public static bool CheckEffectiveRangeBetweenTargets(Wars_ShipLocalValue target, float distance, float conceal)
    {//서로 간 감지 범위
        // Same formula as CheckInsideEffectiveRange, using the given target's sight.
        return distance <= Mathf.Max((target.EffectiveSightRange * (1.5f - conceal)), 6f);
    }

    // 실제 조준함수의 assistRatio의 값을 결정하는 곳
    float _aimAssistRange = -1;
    public static bool GetAssistRange(out float ShootRange)
    {
        // Leaves 50 as ShootRange whenever it returns false.
        ShootRange = 50f;
        if (!AIMING_ASSIST) return false;
        if (_ins == null) return false;
        if (_ins._aimAssistRange < 0) return false;
        ShootRange = _ins._aimAssistRange;
        return true;
    }


    //적 동선 시공에 이펙트넣는거 fix
    public static Vector3 GetPreAimPosition()
    {
        if (_ins == null) return Vector3.zero;

        return _ins.pointer;
    }

    //FireControl Error
    public static void SetIsOverRange()
    {
        // Clearing the flag makes the next FixedUpdate recompute the flight time at once.
        _ins.IsOverRange = false;
        _ins.CheckOverRangeTime = 0;
    }

    //ugly but effective hard fix for over range
    public static void SetIsOverRangeMax()
    {
        _ins.IsOverRange = false;
        // With the timer already full, a later negative flight time keeps the images parked for
        // only one step before the flag clears again.
        _ins.CheckOverRangeTime = _ins.CheckOverRangeAllTime;
    }
}
