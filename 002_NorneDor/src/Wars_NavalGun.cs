/*
 * Drives one ship-mounted weapon: turns its turret toward an aim point, elevates its barrels, runs
 * one reload timer and one recoil animation per barrel, and fires bullets taken from a pool.
 * InitializeGun sizes the per-barrel arrays. ApplyDataToGun then binds the ship and derives range,
 * launch force, reload time, spread and traverse speed from gun config, camouflage and ship
 * properties. SetGunEnabled computes the minimum-range threshold and registers
 * MultiThreadCalculate with BattleMultiThread once. Update copies transform values into fields;
 * that callback reads them to produce targetAngle and shootingAngle, which Update then applies.
 * Offline, ShootGuns spawns bullets directly; online, it asks the server, and ShootGunsNet
 * performs the confirmed shot.
 */
using UnityEngine;
using System;
using NorneDor;
using System.Collections.Generic;

/// <summary>
/// Expects a Wars_LocalGunData component on the same GameObject and a parent transform:
/// InitializeGun reads the component, and ApplyDataToGun reads the parent's local z.
/// </summary>
public class Wars_NavalGun : MonoBehaviour
{
    [HideInInspector]
    public Wars_ObjectData shipData;
    [HideInInspector]
    public Wars_ShipLocalValue shipValue;

    [HideInInspector]
    public int landPosIndex = -1;
    [HideInInspector]
    public Wars_LocalGunData gunL;
    [HideInInspector]
    public Wars_GlobalGunData gunG;
    [HideInInspector]
    public int gunNum;

    public Vector3 lp = Vector3.zero;//測試數據

    private bool enableGun = false;
    private bool canRotate = true;

    /// <summary>
    /// Set from the number of fire positions in InitializeGun, and used as the upper bound for the
    /// reloaded count.
    /// </summary>
    public int barrels;//炮口數量
    /// <summary>
    /// Seconds of reload elapsed per barrel. A barrel is ready when its entry reaches _reloadTime,
    /// and a shot sets it back to 0.
    /// </summary>
    public float[] reloadTimer;
    /// <summary>
    /// Raised once per barrel in InitializeGun and whenever a timer completes in Reloading, lowered
    /// by each shot, and set to 0 by ChangeAmmoSetReload. Update runs Reloading only while this is
    /// below barrels.
    /// </summary>
    public int reloaded;//完成裝填的炮口數
    /// <summary>
    /// Rest local positions of the recoiler transforms, captured in InitializeGun so Recoiling can
    /// offset from them and snap back to them.
    /// </summary>
    private Vector3[] recoilPos;
    /// <summary>
    /// Recoil return progress per barrel: a shot sets it to 0, Recoiling raises it, and 1 means the
    /// recoiler is at rest.
    /// </summary>
    private float[] recoilValue;
    /// <summary>
    /// Written by TurretRotation. While true, ShootGuns refuses every barrel.
    /// </summary>
    public bool NotAtShootAngle;
    /// <summary>
    /// Set together with NotAtShootAngle for arc and blind-zone limits, but not by the 5-degree
    /// alignment check, so it marks only positions the turret cannot fire from.
    /// </summary>
    public bool DeadAngle;
    private object lockKey = new object();

    /// <summary>
    /// These cached transform values are copied in Update so TurretRotation and
    /// CalculateShootingAngle can read them without touching the transform. gunPos has its y forced
    /// to 0.
    /// </summary>
    private Vector3 gunPos = Vector3.zero;
    private Vector3 gunFor = Vector3.zero;
    private Vector3 gunRight = Vector3.zero;
    public Vector3 gunUp = Vector3.zero;

    [SerializePrivateVariables]
    private float _shootforce = 1;
    /// <summary>
    /// Scaled torpedo range passed to every StartShooting call.
    /// </summary>
    private float _torpRange = 1;
    /// <summary>
    /// Reload seconds per barrel. After ApplyPropertyDataToGun it is never below 1.
    /// </summary>
    private float _reloadTime = 1f;//砲保養時間
    /// <summary>
    /// Half-widths of the random deflection in degrees: x is applied to yaw and y to pitch, giving
    /// ±spread around the aimed direction.
    /// </summary>
    private Vector2 _spread = Vector2.one;//砲彈飛濺範圍
    /// <summary>
    /// Degrees per second for Mathf.MoveTowardsAngle in TurretRotate.
    /// </summary>
    private float _rotateSpeed = 5;
    private Vector3 m_aimPointpos = Vector3.zero;

    private bool rear = false;
    /// <summary>
    /// Accumulator that limits non-player turrets to one aim update every 0.15 s.
    /// </summary>
    private float timeCount = 0;
    /// <summary>
    /// Cleared every LateUpdate, so this gun plays at most one fire sound per frame.
    /// </summary>
    private bool audioPlayed = false;

    public static float fixedTime = 0;
    /// <summary>
    /// Local yaw in degrees, within ±180, that TurretRotation produces and TurretRotate moves
    /// toward.
    /// </summary>
    public float targetAngle = 0;
    private float faceDir = 0;
    private Vector3 currentShipAngle = Vector3.zero;
    private float localFaceAngle = 0;
    private float posAngle = 0;

    [HideInInspector]
    public bool isUsingMT = false;

    public Vector3 firePos = Vector3.zero;
    public float barrelAngle = 0;

    public float testfloat1 = 0;
    public float testfloat2 = 0;

    /// <summary>
    /// Barrel elevation in degrees from CalculateShootingAngle. BarrelRotation moves toward it, and
    /// TurretRotation compares it with igAngle.
    /// </summary>
    public float shootingAngle = 0;
    public float shootingRange = 0;
    /// <summary>
    /// World yaw in degrees from the gun toward the aim point, where 0 is +z and positive values
    /// lie toward +x.
    /// </summary>
    public float shootingDir;
    /// <summary>
    /// Horizontal distance a level shot travels before falling from muzzle height. Aim points
    /// closer than this get 0 elevation.
    /// </summary>
    public float checkMinRange = 0;
    public float currentGunAngle = 0;
    private Matrix4x4 toLocal;
    public Vector3 aimPoint;
    public Vector3 aimPosLocal;
    public Vector3 aimDir;
    private bool regMT = false;
    public bool CalPreAimTime = false;
    /// <summary>
    /// Per-barrel flag meaning a fire request went to the server and the barrel is waiting for
    /// ShootGunsNet. _waitingTimer counts that wait, and Update retries after 0.5 s.
    /// </summary>
    private bool[] _waitingFire;
    private float[] _waitingTimer;
    private float _waitingCounter;
    /// <summary>
    /// Scaled maximum range, Range × Wars_Values.DistanceRate, also used to derive _shootforce for
    /// main guns.
    /// </summary>
    private float _maxRange;
    /// <summary>
    /// Camouflage bonus as a fraction: a config value of 10 becomes 0.1.
    /// </summary>
    private float CotingAddPropvalue = 0;
    /// <summary>
    /// Seconds the muzzle particle stays active before HideGunFireParticle disables it.
    /// </summary>
    private float dunration = 0;
    /// <summary>
    /// False until TurretRotation has completed one full pass. Until then, its unchanged-angle
    /// shortcut is skipped.
    /// </summary>
    private bool firstCheckRotation = false;
    private float t_GunAngle;
    private float t_ShipAngle;
    private float localAngle;
    private float t_TargetAngle;
    private float newAngle;
    private float newAngle_T;

    /// <summary>
    /// Must run before the other setup calls, because it fills gunL and gunG and allocates the
    /// per-barrel arrays that Update, Reloading and ShootGuns index. Every barrel starts fully
    /// reloaded.
    /// </summary>
    public void InitializeGun()
    {
        //set local gun value
        gunL = this.GetComponent<Wars_LocalGunData>();
        gunL.FireRange = gunL.gunData.Range;
        //get global gun value
        gunG = gunL.gunData;
        //get max range
        if (_maxRange <= 0)
        {
            _maxRange = gunG.Range * Wars_Values.DistanceRate;
        }
        //initailize array
        barrels = gunL.data.firePosition.Length;
        reloadTimer = new float[barrels];
        _waitingFire = new bool[barrels];
        _waitingTimer = new float[barrels];

        // The recoil arrays are sized by the recoiler count, but the loop below fills them by
        // barrel index.
        if (gunL.data.gunRecoiler != null)
        {
            recoilPos = new Vector3[gunL.data.gunRecoiler.Length];
            recoilValue = new float[gunL.data.gunRecoiler.Length];
        }

        NotAtShootAngle = false;

        _reloadTime = gunG.maxReload;
        _rotateSpeed = gunG.rotateSpeed;

        for (int i = 0; i < gunL.data.firePosition.Length; i++)
        {
            //set every barrel reload time to max reload time
            reloadTimer[i] = gunG.maxReload;
            _waitingFire[i] = false;
            _waitingTimer[i] = 0f;

            //let gun recoiler at initial position
            if (gunL.data.gunRecoiler != null && gunL.data.gunRecoiler.Length > 0)
            {
                recoilPos[i] = gunL.data.gunRecoiler[i].localPosition;
                recoilValue[i] = 1;
            }

            //reload complete count ticks
            reloaded += 1;
        }

        //grab spread value (x, y) and save it in _spread
        _spread = gunG.spread;
    }

    /// <summary>
    /// Apply the static and basic data from ship data
    /// It would be apply again if status of ship data changed.
    /// </summary>
    /// <param name="inputValue"></param>
    /// <param name="sets"></param>
    public void ApplyDataToGun(Wars_ShipLocalValue inputValue, int sets)
    {
        // Binds the ship and this gun's index in shipData.gunSets. Everything
        // ApplyPropertyDataToGun reads depends on these assignments.
        shipValue = inputValue;
        shipData = shipValue.shipData;

        gunNum = sets;

        rear = this.transform.parent.localPosition.z < 0;

        //Apply camouflage or accessiories data
        if (shipValue.camouflage >= 0)
        {
            List<WarsAppearanceCfg> appearanceCfg;
            appearanceCfg = null;

            appearanceCfg = Singleton<CfgMgr>.Instance.GetFromMultipleDic<WarsAppearanceCfg>(CfgType.WarsAppearance, shipData.objectNum);
            if (appearanceCfg != null)
            {
                for (int j = 0; j < appearanceCfg.Count; j++)
                {
                    if (appearanceCfg[j].AppearanceID == shipValue.camouflage)
                    {
                        List<int> TypeCollect = appearanceCfg[j].PropertyType;
                        List<int> ValueCollect = appearanceCfg[j].PropertyValue;

                        for (int k = 0; k < TypeCollect.Count; k++)
                        {
                            if (ValueCollect.Count > k)
                            {
                                switch (TypeCollect[k])
                                {
                                    case (int)WarsPropertyType.MainGun://15
                                        switch (gunL.gunData.gunType)
                                        {
                                            case 0://Normal
                                                CotingAddPropvalue = ValueCollect[k] * 0.01f;
                                                break;
                                        }
                                        break;
                                    case (int)WarsPropertyType.Torp://21
                                        // For torpedo coatings, the bonus is set only when this
                                        // weapon is a torpedo type.
                                        switch (gunL.gunData.gunType)
                                        {
                                            case 1://Torp
                                            case 4://MulTorp
                                            case 5://MulTorp
                                                CotingAddPropvalue = ValueCollect[k] * 0.01f;
                                                break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }


        //Set shoot force
        if (gunG.gunType != 1 && gunG.gunType != 4 && gunG.gunType != 5)
        {
            //主副砲射程
            _shootforce = gunG.GetShootForceOfThisWeapon(gunG.Range * Wars_Values.DistanceRate);
            gunL.FireRange = gunG.Range;
        }
        else
        {
            _shootforce = gunG.TorpSpeed * 0.26f;
            _torpRange = gunG.Range * Wars_Values.DistanceRate;
            gunL.FireRange = gunG.Range;
        }
        //是否為不可轉向砲台
        if (shipData.gunSets[sets].maxRotY == 0)
        {
            canRotate = false;
        }
        else
        {
            canRotate = true;
        }

        //do the property calculate
        ApplyPropertyDataToGun();
    }

    /// <summary>
    /// Recomputes modified stats from gunG and the ship's property list. It returns without change
    /// if the ship or its properties are missing, leaving the base values from ApplyDataToGun.
    /// Property values are percentages: with maxReload 10, a MainGunReload of -20 adds -2 and a
    /// WeaponReload of -10 adds -1, giving 7 before the equipment rate and the floor of 1.
    /// </summary>
    public void ApplyPropertyDataToGun()
    {
        if (shipValue == null || shipData == null)
        {
            return;
        }
        if (shipValue.Property == null)
        {
            return;
        }

        // Traverse speed is reset to base first, so the main-gun bonus and performance buff below
        // never stack across repeated calls.
        _rotateSpeed = gunG.rotateSpeed;

        if (gunG.gunType != 1 && gunG.gunType != 4 && gunG.gunType != 5)
        {
            //主副砲射程
            if (gunNum < shipData.gunSets.Length)
            {
                if (shipData.gunSets[gunNum].mainGun)
                {
                    // Only main guns get range bonuses. Example: Range 100 with a MainGun property
                    // of 10 becomes 110, plus 100 × coating × DistanceRate; _maxRange and
                    // _shootforce are then rebuilt from the result.
                    gunL.FireRange = gunG.Range;
                    //依照技能提升射程
                    gunL.FireRange += gunG.Range * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.MainGun) * 0.01f);
                    //依照GM外觀提升射程
                    gunL.FireRange += gunG.Range * CotingAddPropvalue * Wars_Values.DistanceRate;
                    _maxRange = gunL.FireRange * Wars_Values.DistanceRate;
                    _shootforce = gunG.GetShootForceOfThisWeapon(_maxRange);
                }
            }

            ////射速
            _reloadTime = gunG.maxReload;
            //主砲射速受技能影響
            if (gunNum < shipData.gunSets.Length)
            {
                if (shipData.gunSets[gunNum].mainGun)
                {
                    _reloadTime += gunG.maxReload * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.MainGunReload) * 0.01f);
                }
            }

            //副砲射速受技能影響
            if (gunNum < shipData.gunSets.Length)
            {
                if (!shipData.gunSets[gunNum].mainGun)
                {
                    _reloadTime += gunG.maxReload * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.SubGunReload) * 0.01f);
                }
            }

            //射速受所有武器技能影響
            _reloadTime += gunG.maxReload * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.WeaponReload) * 0.01f);

            ////RNG
            if (gunNum < shipData.gunSets.Length)
            {
                if (shipData.gunSets[gunNum].mainGun)
                {
                    // A MainGunRNG of 20 shrinks both spread axes by 20%, for example (2, 1)
                    // becoming (1.6, 0.8).
                    _spread = gunG.spread - (gunG.spread * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.MainGunRNG) * 0.01f));
                }
            }

            ////traverse speed
            if (gunNum < shipData.gunSets.Length)
            {
                if (shipData.gunSets[gunNum].mainGun)
                {
                    _rotateSpeed = gunG.rotateSpeed + (gunG.rotateSpeed * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.MainGunRotateSpeed) * 0.01f));
                }
            }
            if (gunNum < shipData.gunSets.Length)
            {
                if (!shipData.gunSets[gunNum].mainGun)
                {
                    // Secondary guns widen spread to 1.25× plus 1 degree per axis: a base of (2,
                    // 1) becomes (3.5, 2.25).
                    _spread = gunG.spread * 1.25f + Vector2.one;
                }
            }
        }
        else
        {
            // Torpedo path: range gets the Torp property and camouflage bonus, _maxRange equals
            // the scaled torpedo range, and reload uses TorpReload instead of the gun reload
            // properties.
            _shootforce = gunG.TorpSpeed * 0.26f;
            gunL.FireRange = gunG.Range;
            gunL.FireRange += gunG.Range * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.Torp) * 0.01f);
            gunL.FireRange += gunG.Range * CotingAddPropvalue * Wars_Values.DistanceRate;
            _torpRange = gunL.FireRange * Wars_Values.DistanceRate;
            _maxRange = _torpRange;

            _reloadTime = gunG.maxReload;
            //魚雷射速
            _reloadTime += gunG.maxReload * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.TorpReload) * 0.01f);
            //射速受所有武器技能影響
            _reloadTime += gunG.maxReload * (CommonFunc.GetShipPropertyValue(shipValue.Property, (int)WarsPropertyType.WeaponReload) * 0.01f);
        }

        //廠牌裝備影響了射速
        _reloadTime += gunG.maxReload * Wars_ShipLocalValue.WEAPON_RELOAD_RATE;
        //確保重裝填時間不會小於一
        _reloadTime = Mathf.Max(_reloadTime, 1);

        // Global performance buff: a base speed of 10 with no skill bonus becomes 10 + 5 + 13 = 28
        // degrees per second.
        if (Wars_ShipLocalValue.BUFF_SHIP_PERFORMANCE)
        {
            _rotateSpeed = _rotateSpeed + 5 + gunG.rotateSpeed * 1.3f;
        }
    }

    /// <summary>
    /// Get the maximum firing range of this gun.
    /// !Not synchronous
    /// </summary>
    /// <returns></returns>
    public float GetMaxFiringRange()
    {
        // Scaled units (Range × DistanceRate). The value is 0 until InitializeGun or
        // ApplyPropertyDataToGun has set it.
        return _maxRange;
    }

    /// <summary>
    /// Get the maximum reload time of this gun.
    /// !Not synchronous
    /// </summary>
    /// <returns></returns>
    public float GetMaxReloadTime()
    {
        return _reloadTime;
    }

    /// <summary>
    /// Whether the gun can be used
    /// </summary>
    public void SetGunEnabled(bool enable)
    {
        // The threshold uses the current world height h of the first fire position and the time to
        // fall, sqrt(2h/|g|). With g = -9.81 and h = 10 that time is about 1.43 s, so the
        // threshold is about 1.43 × _shootforce.
        enableGun = enable;

        checkMinRange = -Mathf.Sqrt(2 * Physics.gravity.y * -gunL.data.firePosition[0].position.y) / Physics.gravity.y * _shootforce;

        // regMT makes registration happen once, however often the gun is re-enabled.
        if (!regMT)
        {
            regMT = true;
            BattleMultiThread.RegistMultiThreadFunction(new BattleMultiThread.MultiThreadCalculate(MultiThreadCalculate));
        }
    }

    /// <summary>
    /// Per-frame driver. It snapshots transform state for the aim callback, applies the latest
    /// turret and barrel targets, advances reloads and retries unanswered server fire requests.
    /// </summary>
    private void Update()
    {
        if (!enableGun)
            return;

        if (shipValue.sunk)
            return;

        //if submarine is diving, only torpedo can be used.
        if (shipValue.diving && gunG.gunType != 4)
            return;

        // These snapshots are what MultiThreadCalculate reads. They must be refreshed before that
        // callback's results mean anything for this frame.
        currentShipAngle = this.transform.root.eulerAngles;
        currentGunAngle = this.transform.eulerAngles.y;
        localFaceAngle = this.transform.localEulerAngles.y;
        gunFor = this.transform.forward;
        gunRight = this.transform.right;
        if (this.transform.parent != null)
            toLocal = this.transform.parent.worldToLocalMatrix;
        gunPos = new Vector3(this.transform.position.x, 0, this.transform.position.z);
        gunUp = this.transform.up;

        // AI turrets aim only every 0.15 s. Each tick still moves by that single frame's
        // deltaTime, and TurretRotate multiplies the step by 10 for non-players.
        if (!shipValue.isPlayer)
        {
            timeCount += Time.deltaTime;
            if (timeCount >= 0.15f)
            {
                timeCount = 0;
                BarrelRotation();
                if (canRotate)
                {
                    TurretRotate();
                }
            }
        }
        else
        {
            // Only player ships refresh firePos here, two units ahead of the first muzzle.
            // GetShootAngle reads its y as the launch height.
            barrelAngle = (gunL.data.gunBarrel[0].forward * -1).y;
            firePos = gunL.data.firePosition[0].position + gunL.data.firePosition[0].forward * 2;
            BarrelRotation();
            if (canRotate)
            {
                TurretRotate();
            }
        }

        // Skips the reload loop entirely when every barrel is already loaded.
        if (reloaded < barrels)       //reloaded is count the number has completed to refill bullet
        {
            Reloading();
        }

        // If the server has not answered within 0.5 s, the waiting flag is cleared before calling
        // ShootGuns. That lets ShootGuns pass its waiting check and send a fresh request.
        for (int i = 0; i < _waitingFire.Length; i++)
        {
            if (_waitingFire[i])
            {
                _waitingTimer[i] += Time.deltaTime;
                if (_waitingTimer[i] >= 0.5f)
                {
                    _waitingFire[i] = false;
                    _waitingTimer[i] = 0;

                    ShootGuns(i);
                }
            }
        }
    }

    /// <summary>
    /// Runs after every Update, so the next frame's shots may play one sound again.
    /// </summary>
    private void LateUpdate()
    {
        audioPlayed = false;
    }

    /// <summary>
    /// Calculate the reloading time of each barrel.
    /// </summary>
    private void Reloading()
    {
        // Advances only barrels that are unloaded and not waiting for the server. When a timer
        // completes, it is clamped to _reloadTime, reloaded is incremented once, and the visible
        // shell is re-enabled if the active ammo set still has rounds.
        for (int i = 0; i < gunL.data.firePosition.Length; i++)
        {
            if (reloadTimer[i] < _reloadTime && !_waitingFire[i])
            {
                if (gunL.data.gunRecoiler != null && gunL.data.gunRecoiler.Length > 0)
                {
                    //let bullet go back to its muzzle position
                    Recoiling(i);
                }

                reloadTimer[i] += Time.deltaTime;

                if (reloadTimer[i] >= _reloadTime)
                {
                    //if reloaded time over max reload time, let time equal to max reload time.
                    reloadTimer[i] = _reloadTime;

                    //bullet visible
                    reloaded++;
                    if (gunL.data.bulletObject != null
                        && i < gunL.data.bulletObject.Length
                        && gunL.bullets[shipValue.ammoSetUsing] > 0)
                    {
                        gunL.data.bulletObject[i].enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Start to check whether the reload bullets and angle are all complete or not, if not, just return false.
    /// </summary>
    /// <returns>Return true when shooting complete.</returns>
    public bool ShootGuns(int barrelUse)
    {
        // The checks run in order: turret alignment, barrel reload, ammo, sunk, diving and
        // submarine depth for type 4, then a pending server request. Any failure returns false
        // with no side effect. In network mode, a non-owner gets true without anything being sent
        // or fired.
        if (NotAtShootAngle)
            return false;

        if (reloadTimer[barrelUse] < _reloadTime)
            return false;

        if (gunL.bullets[gunL.UsingAmmoSet] == 0)
            return false;

        if (shipValue.sunk)
            return false;

        //潛艇潛行只能使用魚雷
        if (shipValue.diving && gunG.gunType != 4)
            return false;

        // A submarine's type 4 torpedoes can fire only when the gun is at or above the hull's
        // torpDepth.
        if (gunG.gunType == 4 && shipData.type == HULLClASSIFICATION.SS)
        {
            if (transform.position.y < shipData.subData[0].torpDepth)
                return false;
        }

        if (_waitingFire[barrelUse])
            return false;

        var r1 = 0f;
        var r2 = 0f;
        var r3 = 0f;

        //if you are an offline player
        if (NFLSceneManager.singleScene)
        {
            // Three rolls are drawn in a fixed order from the ship's random table, and RandomID is
            // passed by ref: r1 drives pitch, r2 drives yaw and r3 goes to the bullet. Reordering
            // them changes which value feeds which use.
            r1 = NFLSceneManager.GetRandomTable(ref shipValue.RandomID);
            r2 = NFLSceneManager.GetRandomTable(ref shipValue.RandomID);
            r3 = NFLSceneManager.GetRandomTable(ref shipValue.RandomID);

            //shooting animation
            //效能過低的遊戲，不顯示砲口特效
            if (gunL.data.gunFire != null && gunL.data.gunFire.Length > 0
                && gunL.data.gunFire[barrelUse] != null)
            {
                // Muzzle effects play only when either of the first two hull renderers is visible
                // and the stored quality setting is above 2.
                if (
                    shipValue.shipElements.ShipBodyRenderers[0].isVisible
                    || shipValue.shipElements.ShipBodyRenderers[1].isVisible
                    )
                {
                    if (PlayerPrefs.GetInt("NFLQuality") > 2)
                    {
                        SetGunFirePartiecle(gunL.data.gunFire[barrelUse]);
                        gunL.data.gunFire[barrelUse].transform.parent = gunL.data.firePosition[barrelUse];
                        gunL.data.gunFire[barrelUse].transform.position = gunL.data.firePosition[barrelUse].position;
                        gunL.data.gunFire[barrelUse].transform.eulerAngles = gunL.data.firePosition[barrelUse].eulerAngles;
                        gunL.data.gunFire[barrelUse].gameObject.SetActive(true);
                        gunL.data.gunFire[barrelUse].Play(true);
                    }
                }

                // Sound is limited by this gun's per-frame flag and by the ship's audioPlayed
                // counter, which is checked against 2 and incremented here.
                if (!audioPlayed && shipValue.audioPlayed < 2)
                {
                    if (SourceManager._instance != null)
                    {
                        SourceManager._instance.Play3DSound(gunL.gunData.SoundUse, gunL.data.firePosition[barrelUse].position, gunL.data.firePosition[barrelUse].forward);
                    }

                    audioPlayed = true;
                    shipValue.audioPlayed += 1;
                }
            }

            //make a special data to complete the artillery's spread angle
            var localStorageForFireAngle = gunL.data.firePosition[barrelUse].localEulerAngles;
            // The fire point is temporarily deflected. A roll of 0.5 gives no offset, while r1 =
            // 0.75 with spread.y = 2 adds (0.25) × 2 × 2 = 1 degree of pitch. The original angles
            // are restored after the bullet launches.
            gunL.data.firePosition[barrelUse].localEulerAngles = new Vector3(localStorageForFireAngle.x + (r1 - 0.5f) * 2 * _spread.y, localStorageForFireAngle.y + (r2 - 0.5f) * 2 * _spread.x, localStorageForFireAngle.z);

            var target = BulletPoolSystem.RequestBullet(gunG.bulletModel);

            // If the pool returns no bullet, nothing is launched, but the reload and recoil below
            // still restart.
            if (target != null)
                target.StartShooting(gunG.bulletData[gunL.UsingAmmoSet], _shootforce, gunL.data.firePosition[barrelUse].position, gunL.data.firePosition[barrelUse].forward, _torpRange, this, gunG.defaultBulletType[gunL.UsingAmmoSet], -1, r3, false);

            //return data back
            gunL.data.firePosition[barrelUse].localEulerAngles = localStorageForFireAngle;

            //射擊完畢
            if (shipValue.isPlayer)
            {
                //bullet invisible
                if (gunL.data.bulletObject != null && barrelUse < gunL.data.bulletObject.Length)
                {
                    // Hides the loaded-shell visual for player ships. Reloading shows it again
                    // when the barrel finishes.
                    gunL.data.bulletObject[barrelUse].enabled = false;
                }
            }

            // Restarts this barrel's reload, and setting recoilValue to 0 makes Reloading animate
            // the recoiler from the next frame.
            reloadTimer[barrelUse] = 0;
            if (gunL.data.gunRecoiler != null && gunL.data.gunRecoiler.Length > 0)
            {
                recoilValue[barrelUse] = 0;
            }
            //count ticks down when choosing a new barrel to shoot or this barrel is not ready at next frame.
            reloaded -= 1;
        }
        //while you are not single player, just send fire request to server.
        else
        {
            //send the request to gun manager
            if (shipValue.isOwner)
            {
                // Sends the current muzzle position and direction. The waiting flag then blocks
                // this barrel until ShootGunsNet clears it or Update's 0.5 s retry does.
                NFLSceneManager.RequestPlayerFireGun(gunNum, barrelUse, gunL.data.firePosition[barrelUse].position, gunL.data.firePosition[barrelUse].forward, shipValue.seatID);

                //設置此砲塔開火等待伺服器回應
                _waitingFire[barrelUse] = true;
                _waitingTimer[barrelUse] = 0f;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Set GunFireParticle StarLifeTimeScalar
    /// </summary>
    private void SetGunFirePartiecle(ParticleSystem FireParticle)
    {
        //粒子是否為Burst
        if (FireParticle.emission.rate.curveScalar <= 0)
        {
            dunration = FireParticle.startDelay + FireParticle.startLifetime;
        }
        else
        {
            dunration = FireParticle.startDelay + Mathf.Max(FireParticle.duration, FireParticle.startLifetime);
        }
        StartCoroutine(HideGunFireParticle(FireParticle, dunration));
    }

    /// <summary>
    /// After the delay, deactivates the effect and moves it back under gunL.mother, detaching it
    /// from the muzzle it was parented to for the shot.
    /// </summary>
    private System.Collections.IEnumerator HideGunFireParticle(ParticleSystem FireParticle, float DelTime)
    {
        yield return new WaitForSeconds(DelTime);
        FireParticle.gameObject.SetActive(false);
        FireParticle.transform.parent = gunL.mother;
    }

    /// <summary>
    /// Multiplayer gun fire function.
    /// </summary>
    /// <param name="barrelUse"></param>
    /// <param name="ammoSet"></param>
    /// <param name="firePos"></param>
    /// <param name="fireDir"></param>
    /// <param name="hitID"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="b"></param>
    /// <param name="delayed"></param>
    /// <param name="invisible"></param>
    public void ShootGunsNet(int barrelUse, int ammoSet, Vector3 firePos, Vector3 fireDir, int hitID, float x, float y, float b, float delayed, bool invisible)
    {
        invisible = false;

        //shooting animation
        //效能過低的遊戲，不顯示砲口特效
        if (!invisible && gunL.data.gunFire != null && gunL.data.gunFire.Length > 0
                && gunL.data.gunFire[barrelUse] != null)
        {
            // Exceptions from the renderer checks or effect setup are swallowed, so a failed
            // effect never prevents the shot below.
            try
            {
                if (shipValue.shipElements.ShipBodyRenderers[0].isVisible
                    || shipValue.shipElements.ShipBodyRenderers[1].isVisible)
                {
                    if (PlayerPrefs.GetInt("NFLQuality") > 2)
                    {
                        SetGunFirePartiecle(gunL.data.gunFire[barrelUse]);
                        gunL.data.gunFire[barrelUse].transform.parent = gunL.data.firePosition[barrelUse];
                        gunL.data.gunFire[barrelUse].transform.localEulerAngles = Vector3.zero;
                        gunL.data.gunFire[barrelUse].transform.localPosition = Vector3.zero;
                        gunL.data.gunFire[barrelUse].gameObject.SetActive(true);
                        gunL.data.gunFire[barrelUse].Play(true);
                    }
                }
            }
            catch
            {

            }

            if (!audioPlayed && shipValue.audioPlayed < 2)
            {
                SourceManager._instance.Play3DSound(gunL.gunData.SoundUse, gunL.data.firePosition[barrelUse].position, gunL.data.firePosition[barrelUse].forward);

                audioPlayed = true;
                shipValue.audioPlayed += 1;
            }
        }

        //假如還在waitingFireState
        if (_waitingFire[barrelUse])
        {
            //關閉開火等待狀態
            _waitingFire[barrelUse] = false;
            _waitingTimer[barrelUse] = 0f;
        }

        // Only gunType 0 has selectable ammo sets. Every other type uses set 0.
        if (gunG.gunType != 0)
            ammoSet = 0;

        //create a temp variable to store position data.
        Vector3 tempStorage = gunL.data.firePosition[barrelUse].position;
        gunL.data.firePosition[barrelUse].position = firePos;
        firePos = tempStorage;
        tempStorage = gunL.data.firePosition[barrelUse].forward;
        gunL.data.firePosition[barrelUse].forward = fireDir;
        fireDir = tempStorage;

        //make a special data to complete the artillery's spread angle
        tempStorage = gunL.data.firePosition[barrelUse].localEulerAngles;
        // Pitch uses the modified _spread.y, while yaw uses the base gunG.spread.x.
        gunL.data.firePosition[barrelUse].localEulerAngles = new Vector3(tempStorage.x + (x - 0.5f) * 2 * _spread.y, tempStorage.y + (y - 0.5f) * 2 * gunG.spread.x, tempStorage.z);

        var target = BulletPoolSystem.RequestBullet(gunG.bulletModel);

        if (target != null)
            target.StartShooting(gunG.bulletData[ammoSet], _shootforce, gunL.data.firePosition[barrelUse].position, gunL.data.firePosition[barrelUse].forward, _torpRange, this, gunG.defaultBulletType[ammoSet], hitID, b, invisible);

        //return data back
        gunL.data.firePosition[barrelUse].localEulerAngles = tempStorage;
        gunL.data.firePosition[barrelUse].position = firePos;
        gunL.data.firePosition[barrelUse].forward = fireDir;

        if (!NFLSceneManager.singleScene)
        {
            //射擊完畢
            reloadTimer[barrelUse] = 0;
            if (gunL.data.gunRecoiler != null && gunL.data.gunRecoiler.Length > 0)
            {
                recoilValue[barrelUse] = 0;
            }
            //count ticks down when choosing a new barrel to shoot or this barrel is not ready at next frame.
            reloaded -= 1;
            // Ammo is decremented only on this network path.
            gunL.bullets[ammoSet] -= 1;
        }
    }


    /// <summary>
    /// 更換彈藥組時裝填時間歸零
    /// </summary>
    public void ChangeAmmoSetReload()
    {
        if (gunG == null)
        {
            return;
        }

        if (gunG.gunType != 0)
        {
            return;
        }

        for (int i = 0; i < reloadTimer.Length; i++)
        {
            reloadTimer[i] = 0;
        }

        //reload complete count ticks
        reloaded = 0;
    }

    #region local functions

    /// <summary>
    /// Turret Rotation, Calculate targetAngle. targetAngle is local angle.
    /// </summary>
    public void TurretRotation()
    {
        try
        {
            //if submarine is diving, only torpedo can be used.
            if (shipValue.diving && gunG.gunType != 4)
                return;

            t_GunAngle = currentGunAngle;
            t_ShipAngle = currentShipAngle.y;

            localAngle = t_GunAngle - t_ShipAngle - shipValue.GunRot[gunNum];

            if (localAngle > 180)
                localAngle -= 360;
            else if (localAngle < -180)
                localAngle += 360;

            // C# % keeps the sign, so -370 becomes -10. Values from 180 to 360 are folded by the
            // checks below.
            t_TargetAngle = shootingDir - t_ShipAngle - shipValue.GunRot[gunNum];
            t_TargetAngle = t_TargetAngle % 360;

            //limit the shooting angle between -180 and 180.
            if (t_TargetAngle > 180)
                t_TargetAngle -= 360;
            else if (t_TargetAngle < -180)
                t_TargetAngle += 360;

            // After the first pass, work stops once the turret already points at the target,
            // leaving the flags as they were last set.
            if (localAngle == t_TargetAngle && firstCheckRotation)
                return;

            if (!firstCheckRotation)
                firstCheckRotation = true;

            // Arc limits: types other than 2, 4 and 5 are blocked beyond maxRotY, type 4 gets an
            // extra 45 degrees and type 5 an extra 35, and type 2 is not arc-checked.
            if (Math.Abs(t_TargetAngle) > shipData.gunSets[gunNum].maxRotY && gunG.gunType != 4 && gunG.gunType != 2 && gunG.gunType != 5)
            {
                DeadAngle = NotAtShootAngle = true;
            }
            else
            {
                if (gunG.gunType == 4 && Math.Abs(t_TargetAngle) > shipData.gunSets[gunNum].maxRotY + 45f)
                {
                    DeadAngle = NotAtShootAngle = true;
                }
                else
                {
                    if (gunG.gunType == 5 && Math.Abs(t_TargetAngle) > shipData.gunSets[gunNum].maxRotY + 35f)
                    {
                        DeadAngle = NotAtShootAngle = true;
                    }
                    else
                    {
                        //是否為固定不可轉向砲台
                        if (gunG.rotateSpeed == 0)
                        {
                            DeadAngle = NotAtShootAngle = false;
                        }
                        else
                        {
                            DeadAngle = NotAtShootAngle = false;
                            //死角設定
                            if (shipData.gunSets[gunNum].igRot != 0)
                            {
                                if (Math.Abs(localAngle) < shipData.gunSets[gunNum].igRot)
                                {
                                    DeadAngle = NotAtShootAngle = true;
                                    //死角內打小傾角的彈道（小傾角被影響，砲彈打地合）
                                    if (shipData.gunSets[gunNum].igAngle != 0)
                                    {
                                        if (shootingAngle >= shipData.gunSets[gunNum].igAngle)
                                        {
                                            DeadAngle = NotAtShootAngle = false;
                                        }
                                    }
                                }
                                else
                                {
                                    DeadAngle = NotAtShootAngle = false;
                                }
                            }
                        }
                    }
                }
            }

            // The target is clamped to the traverse arc even when firing is blocked, so the turret
            // rests at its limit.
            if (t_TargetAngle <= shipData.gunSets[gunNum].maxRotY * -1)
                t_TargetAngle = shipData.gunSets[gunNum].maxRotY * -1;
            else if (t_TargetAngle >= shipData.gunSets[gunNum].maxRotY)
                t_TargetAngle = shipData.gunSets[gunNum].maxRotY;

            // Rotating non-torpedo guns must also be within 5 degrees of the target. This sets
            // only NotAtShootAngle, so DeadAngle still reflects reachability.
            if (gunG.gunType != 4 && gunG.gunType != 5)
            {
                if (gunG.rotateSpeed != 0 && Math.Abs(localAngle - t_TargetAngle) > 5)
                {
                    NotAtShootAngle = true;
                }
            }

            // A gap of 180 degrees or more sends the target to 0, so the turret swings through its
            // centre line instead of across its blocked rear.
            if (Math.Abs(t_TargetAngle - localAngle) >= 180)
                t_TargetAngle = 0;

            // Adds the mount offset back and normalises again, giving a local euler yaw that
            // TurretRotate can use directly.
            t_TargetAngle = t_TargetAngle + shipValue.GunRot[gunNum];
            t_TargetAngle = t_TargetAngle % 360;
            if (t_TargetAngle > 180)
                t_TargetAngle -= 360;
            else if (t_TargetAngle < -180)
                t_TargetAngle += 360;

            targetAngle = t_TargetAngle;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// MoveTowardsAngle takes the shortest way round at _rotateSpeed, multiplied by 10 for
    /// non-player ships. Pitch and roll of the turret are forced to 0.
    /// </summary>
    private void TurretRotate()
    {
        //set local rotation of gun
        //讓電腦砲塔的轉動快10倍
        if (canRotate)
            this.transform.localEulerAngles = new Vector3(0, Mathf.MoveTowardsAngle(this.transform.localEulerAngles.y, targetAngle, _rotateSpeed * Time.deltaTime * (shipValue.isPlayer ? 1f : 10f)), 0);
    }

    public void LandPoint()
    {
    }

    /// <summary>
    /// Calculate Shooting angle of gun. 
    /// shootingDir is shooting angle without including the local angle of gun
    /// shootingAngle is the angle between the firing position and the ground after rotating the local angle
    /// </summary>
    public void CalculateShootingAngle()
    {
        if (gunG.gunType != 0 && gunG.gunType != 3)
        {
            shootingDir = shipValue.faceAngle;
            return;
        }
        // For the owner, the aim point lies shootAngle units from the ship along faceAngle, and
        // direction is measured from this gun's position. For example, aimDir (0.6, 0, 0.8) gives
        // acos(0.8) ≈ 36.9 degrees, positive because x ≥ 0. Other ships use faceAngle directly as
        // the direction.
        if (shipValue.isOwner)
        {
            m_aimPointpos.x = Mathf.Sin(shipValue.faceAngle * Mathf.Deg2Rad);
            m_aimPointpos.z = Mathf.Cos(shipValue.faceAngle * Mathf.Deg2Rad);
            aimPoint = shipValue.ShipPosition + m_aimPointpos * shipValue.shootAngle;
            aimPosLocal = aimPoint;
            aimPosLocal.y = 0;
            aimDir = (aimPosLocal - gunPos).normalized;
            shootingDir = Mathf.Acos(aimDir.z) * Mathf.Rad2Deg * ((aimDir.x >= 0) ? 1 : -1);
        }
        else
        {
            shootingDir = shipValue.faceAngle;
            m_aimPointpos.x = Mathf.Sin(shipValue.faceAngle * Mathf.Deg2Rad);
            m_aimPointpos.z = Mathf.Cos(shipValue.faceAngle * Mathf.Deg2Rad);
            aimPoint = shipValue.ShipPosition + m_aimPointpos * shipValue.shootAngle;
        }
        shootingRange = Vector3.Distance(gunPos, aimPoint);
        newAngle = GetShootAngle(shootingRange);
        // A NaN or infinite result means the range is beyond what _shootforce can reach, so the
        // gun takes its maximum elevation.
        if (float.IsNaN(newAngle) || newAngle == Mathf.Infinity || newAngle == -Mathf.Infinity)
        {
            newAngle = gunG.maxShootAngle;
        }

        if (shootingRange < checkMinRange)
        {
            newAngle = 0;
        }

        // Compensates for hull tilt. Roll and pitch are mapped to ±180 and weighted by how closely
        // the gun faces the ship's right or forward: a gun facing straight to starboard with 5
        // degrees of roll loses 5 degrees of elevation.
        newAngle = newAngle - Vector3.Dot(shipValue.ShipRight, gunFor) * (currentShipAngle.z >= 180 ? currentShipAngle.z - 360 : currentShipAngle.z) + Vector3.Dot(shipValue.ShipForward, gunFor) * (currentShipAngle.x >= 180 ? currentShipAngle.x - 360 : currentShipAngle.x);
        // Only the upper bound is clamped here, so tilt compensation can leave a negative
        // elevation.
        if (newAngle > gunG.maxShootAngle)
        {
            newAngle = gunG.maxShootAngle;
        }
        shootingAngle = newAngle;
    }

    /// <summary>
    /// Rotate barrel of all of the gun
    /// </summary>
    private void BarrelRotation()
    {
        // Only types 0 and 3 elevate barrels. Each barrel moves toward shootingAngle at 45 degrees
        // per second, with yaw held at -180.
        if (gunG.gunType == 0 || gunG.gunType == 3)
        {
            for (int i = 0; i < gunL.data.gunBarrel.Length; i++)
            {
                if (gunL.data.gunBarrel[i].localEulerAngles.x != shootingAngle)
                {
                    gunL.data.gunBarrel[i].localEulerAngles = new Vector3(GunsMoveToAngle(gunL.data.gunBarrel[i].localEulerAngles.x, shootingAngle, 45 * Time.deltaTime), -180, 0);
                }
            }
        }
    }

    /// <summary>
    /// A move function for gun barrel
    /// </summary>
    /// <param name="current"></param>
    /// <param name="target"></param>
    /// <param name="speed"></param>
    /// <returns></returns>
    private float GunsMoveToAngle(float current, float target, float speed)
    {
        // Euler angles come back in 0–360, so 355 becomes -5 before stepping. Stepping from -5
        // toward 10 with speed 1 gives -4, and any overshoot past the target returns the target
        // exactly.
        if (current > 180)
            current -= 360;

        if (current == target)
            return target;

        var startAngle = current;

        current += ((target - current) / Mathf.Abs(target - current)) * speed;
        if (target - startAngle > 0 && current > target)
            return target;
        if (target - startAngle < 0 && current < target)
            return target;

        return current;
    }

    /// <summary>
    /// Move reload recoiler to its max value.
    /// </summary>
    /// <param name="recoilUse"></param>
    private void Recoiling(int recoilUse)
    {
        // recoilValue rises by 1 over half the reload, so the recoiler is back at rest before the
        // barrel counts as ready. During the first 0.15 s the offset grows to the full recoilForce
        // / 10 along local forward. After that it shrinks to 0 as the value goes from 0.2 to 1.
        // With a 1.5 s reload, 0.15 s corresponds to a value of 0.2, where both phases give the
        // full offset.
        if (recoilValue[recoilUse] != 1)
        {
            recoilValue[recoilUse] += 1 / (_reloadTime / 2) * Time.deltaTime;
            if (recoilValue[recoilUse] * (_reloadTime / 2) <= 0.15f)
                gunL.data.gunRecoiler[recoilUse].localPosition = recoilPos[recoilUse] + recoilValue[recoilUse] * (_reloadTime / 2) / 0.15f * (gunG.recoilForce / 10) * Vector3.forward;
            else
                gunL.data.gunRecoiler[recoilUse].localPosition = recoilPos[recoilUse] + (1 - ((recoilValue[recoilUse] - 0.2f) / 0.8f)) * (gunG.recoilForce / 10) * Vector3.forward;

            // Snaps exactly to the stored rest position so accumulated float steps leave no drift.
            if (recoilValue[recoilUse] >= 1)
            {
                recoilValue[recoilUse] = 1;
                gunL.data.gunRecoiler[recoilUse].localPosition = recoilPos[recoilUse];
            }
        }
    }
    #endregion

    /// <summary>
    /// 多執行緒
    /// </summary>
    private void MultiThreadCalculate()
    {
        if (!enableGun)
            return;

        if (shipValue == null)
            return;

        if (shipValue.sunk)
            return;

        TurretRotation();
        CalculateShootingAngle();
    }

    /// <summary>
    /// Get shooting angle (use gun angle formula)
    /// </summary>
    /// <param name="range"></param>
    /// <returns></returns>
    public float GetShootAngle(float range)
    {
        float angle = (UnityEngine.Mathf.Acos(Mathf.Sqrt((Physics.gravity.y * _shootforce * _shootforce * range * range * -firePos.y +
            Mathf.Pow(_shootforce, 4) * range * range + Mathf.Sqrt(Mathf.Pow(_shootforce, 4) * Mathf.Pow(range, 4) * (Mathf.Pow(_shootforce, 4) + 2 * Physics.gravity.y * -firePos.y * _shootforce * _shootforce - Physics.gravity.y * Physics.gravity.y * range * range))) /
            (Mathf.Pow(_shootforce, 4) * range * range + Mathf.Pow(_shootforce, 4) * -firePos.y * -firePos.y) / 2))) / (Mathf.PI / 180);
        return angle;
    }

    /// <summary>
    /// 返回抵達距離所需時間
    /// </summary>
    /// <param name="range"></param>
    /// <returns>Return -1 when cannot reach</returns>
    public float GetShootTime(float range)
    {
        //如果目標超出砲塔射程
        if (range > gunL.FireRange * Wars_Values.DistanceRate)
            return -1;

        //如果是魚雷
        if (gunG.gunType == 1 || gunG.gunType == 4 || gunG.gunType == 5)
            return -1;

        newAngle_T = GetShootAngle(range);
        if (float.IsNaN(newAngle_T) || newAngle_T == Mathf.Infinity || newAngle_T == -Mathf.Infinity)
        {
            newAngle_T = gunG.maxShootAngle;
        }

        if (shootingRange < checkMinRange)
        {
            newAngle_T = 0;
        }

        return range / (Mathf.Cos(newAngle_T * Mathf.Deg2Rad) * _shootforce);
    }

    /// <summary>
    /// Reload the gun properties
    /// </summary>
    public void Reinit()
    {
        ApplyPropertyDataToGun();
    }
}
