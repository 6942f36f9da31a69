/*
 * Runs the player's weapon HUD in battle: it sorts the current ship's mounted guns into five sets,
 * fires the selected set from the fire button or keyboard, and keeps the bullet-type, shoot-mode,
 * reload and ammo-count displays in step. Update rebuilds the sets whenever the player ship
 * reference changes, then polls keys, the hover-fire countdown and the reload gauge each frame.
 * The live instance is held in a static field so that static helpers can refresh counts, reset
 * ammo types or report the current set's gun and range. Salvo mode and the HE/AP choice apply only
 * to sets 0 and 1; the other sets fire one barrel per shot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MsgClass;

public class WeaponControl : MonoBehaviour
{
    /// <summary>
    /// Set by the most recent Awake; OnDestroy clears it only if it still points at this instance,
    /// so a newer instance stays registered.
    /// </summary>
    private static WeaponControl _ins;
    public GameObject FireButton;
    public GameObject ShootModeBtn;
    public GameObject AutoAim;
    public bool _useSalvo = true;
    public Image BulletTypeBtn;
    public Image FireImage;
    public Image FireWeaponIcon;
    public Image reloader;
    /// <summary>
    /// Indexed by the set's ammo type in UseType (0 or 1) to pick the bullet-type button sprite.
    /// </summary>
    public Sprite[] HEAP;
    public Text BulletType;
    public Text BulletCount;
    public string BulletType_HE;
    public string BulletType_AP;
    private Wars_ShipLocalValue _currentShip;
    public GunAimer AimerSystem;
    public Sprite ShootModeSingle;
    public Sprite ShootModeSalvo;
    public SpriteState ShootModeSingleState = new SpriteState();
    public SpriteState ShootModeSalvoState = new SpriteState();
    public Sprite FireOffPic;
    public Sprite FireOnPic;
    public ControlStatus m_ControlStatus;
    private bool _init;
    /// <summary>
    /// True while a touch pointer is over the fire button; Update then fires repeatedly each time
    /// _checkShot runs out.
    /// </summary>
    public bool _overFireBtn;
    /// <summary>
    /// Together with _shootSet, forms the round-robin cursor for single-shot firing: the barrel
    /// index within gun _shootSet of the current set. It persists between shots, so each shot moves
    /// on to the next barrel.
    /// </summary>
    public int _shootOrder;
    public int _shootSet;
    /// <summary>
    /// Index of the selected gun set; 5 is the starting value in Initialize, above every real
    /// index, so the lowest non-empty set wins.
    /// </summary>
    public int _currentSet = 5;
    /// <summary>
    /// Countdown between repeated shots, reset to 0.75 and drained at five times real time except
    /// in set 2, giving 0.15 s between shots, or 0.75 s for set 2.
    /// </summary>
    public float _checkShot;
    /// <summary>
    /// With reloadTime, drives the reload gauge: FireWeapons sets both from the barrel closest to
    /// ready, and Update advances reloadTime until it reaches reloadMax.
    /// </summary>
    private float reloadMax;
    private float reloadTime;
    private int _BulletTypeMode;
    private bool _isShooting;
    /// <summary>
    /// Holds the player's own salvo choice, which is restored when switching back to set 0 or 1
    /// after a set that forces single shots.
    /// </summary>
    private bool _OriginalSalvoMode;
    /// <summary>
    /// Filled by Initialize: 0 holds main guns of type 0, 1 the other type-0 guns, 2 types 1, 4 and
    /// 5, 4 types 2 and 3, and 3 any other gun whose default bullet types include 2.
    /// </summary>
    public List<Wars_NavalGun>[] _gunSets = new List<Wars_NavalGun>[5];
    /// <summary>
    /// Mount indices into the ship's gunMounted array, parallel to _gunSets; fire notifications are
    /// matched against these.
    /// </summary>
    public List<int>[] _gunSetIDs = new List<int>[5];
    private Color _fireWeaponIconAlpha = new Color();
    /// <summary>
    /// Ammo type for sets 0 and 1 only; 0 shows the HE label and 1 the AP label.
    /// </summary>
    private int[] UseType;
    /// <summary>
    /// Ammo total shown for the current set, recomputed by CalBulletCount and decremented once per
    /// fire notification.
    /// </summary>
    private int bullet;

    public bool IsShooting
    {
        get { return _isShooting; }
        set { _isShooting = value; }
    }

    private void Awake()
    {
        // The array creations allocate only the slots, so each list is created here before
        // Initialize clears and fills it.
        for(int i = 0; i < _gunSets.Length; i++)
        {
            _gunSets[i] = new List<Wars_NavalGun>();
            _gunSetIDs[i] = new List<int>();
        }

        UseType = new int[2];
        // Labels come from the strings table; if either lookup throws, both fall back to the
        // literal HE/AP.
        try
        {
            BulletType_HE = Wars_Values.stringsDic[5733];
            BulletType_AP = Wars_Values.stringsDic[5734];
        }
        catch
        {
            BulletType_HE = "HE";
            BulletType_AP = "AP";
        }

        UseType[0] = UseType[1] = 0;
        InitBulletTypeText(UseType[0]);
        // The enter and exit handlers receive pointer data so they can ignore mouse pointers.
        UGUIListener.Get(FireButton).onEnterData = this.EnterFireButton;
        UGUIListener.Get(FireButton).onExitData = this.ExitFireButton;
        UGUIListener.Get(ShootModeBtn).onClick = this.ChangeShootMode;
        UGUIListener.Get(AutoAim).onClick = this.AutoToShootAim;
        if (BulletTypeBtn != null)
            UGUIListener.Get(BulletTypeBtn.gameObject).onClick = this.SwitchBulletType;
        _OriginalSalvoMode = _useSalvo;
        _ins = this;
    }

    private void OnDestroy()
    {
        UGUIListener.Get(FireButton).onEnterData = null;
        UGUIListener.Get(FireButton).onExitData = null;
        UGUIListener.Get(ShootModeBtn).onClick = null;
        UGUIListener.Get(AutoAim).onClick = null;
        if (BulletTypeBtn != null) UGUIListener.Get(BulletTypeBtn.gameObject).onClick = null;
        if (_ins == this)
        {
            _ins = null;
        }
    }

    private void AutoToShootAim(GameObject obj)
    {
        BattleCamera._ins.IsAutoAim = true;
        BattleCamera._ins.IsAutoToShowMakerHp = false;
        BattleCamera._ins.ResetTime();
        BattleCamera._ins.SetAutoLockAim();
    }

    /// <summary>
    /// The toggle works only on sets 0 and 1, and the new choice also becomes the one
    /// ChangeCurrentWeapon restores later.
    /// </summary>
    public void ChangeShootMode(GameObject f)
    {
        if (_currentSet > 1) return;
        _useSalvo = !_useSalvo;
        _OriginalSalvoMode = _useSalvo;
        SetShootModeTexture();
    }

    public void SetShootModeTexture()
    {
        if (_useSalvo)
        {
            ShootModeBtn.GetComponent<Image>().sprite = ShootModeSalvo;
            ShootModeBtn.GetComponent<Button>().spriteState = ShootModeSalvoState;
        }
        else
        {
            ShootModeBtn.GetComponent<Image>().sprite = ShootModeSingle;
            ShootModeBtn.GetComponent<Button>().spriteState = ShootModeSingleState;
        }
    }

    /// <summary>
    /// Forces salvo and its sprites but leaves _OriginalSalvoMode as it is.
    /// </summary>
    public void ResetShootMode()
    {
        _useSalvo = true;
        ShootModeBtn.GetComponent<Image>().sprite = ShootModeSalvo;
        ShootModeBtn.GetComponent<Button>().spriteState = ShootModeSalvoState;
    }

    /// <summary>
    /// Keeps the icon's RGB and changes only its alpha: 1 when the aimer reports that firing is
    /// available, 0.4 otherwise. Update calls this every frame.
    /// </summary>
    public void SetFirePic(bool isOn)
    {
        if(isOn)
        {
            FireImage.sprite = FireOnPic;

            _fireWeaponIconAlpha.r = FireWeaponIcon.color.r;
            _fireWeaponIconAlpha.g = FireWeaponIcon.color.g;
            _fireWeaponIconAlpha.b = FireWeaponIcon.color.b;
            _fireWeaponIconAlpha.a = 1.0f;

            FireWeaponIcon.color = _fireWeaponIconAlpha;
        }
        else
        {
            FireImage.sprite = FireOffPic;

            _fireWeaponIconAlpha.r = FireWeaponIcon.color.r;
            _fireWeaponIconAlpha.g = FireWeaponIcon.color.g;
            _fireWeaponIconAlpha.b = FireWeaponIcon.color.b;
            _fireWeaponIconAlpha.a = 0.4f;

            FireWeaponIcon.color = _fireWeaponIconAlpha;
        }
    }

    /// <summary>
    /// Entering the fire button attempts one shot immediately, and if that shot fails, shows why.
    /// The _overFireBtn guard limits this to the first enter, and afterwards Update keeps firing
    /// while the pointer stays over the button.
    /// </summary>
    private void EnterFireButton(GameObject f, PointerEventData data)
    {
        if (_currentShip == null) return;
        if (data.pointerId < 0) return;
        if (NFLSceneManager.player != null)
            if (NFLSceneManager.player.sunk) return;
        // Restarts the countdown so the next hover shot comes one full interval after this one.
        _checkShot = 0.75f;
        if (!_overFireBtn && !(FireWeapons()))
            CheckCantFireReason();
        _overFireBtn = true;
    }

    /// <summary>
    /// Counts the current set's guns that are in dead angle and those that are not at shooting
    /// angle, then picks one error for the whole set.
    /// </summary>
    private void CheckCantFireReason()
    {
        int deadAngleGuns = 0, noAngleGuns = 0, reloadGuns = 0;
        for(int i = 0; i < _gunSets[_currentSet].Count; i++)
        {
            if(_gunSets[_currentSet][i] != null)
            {
                if (_gunSets[_currentSet][i].DeadAngle) ++deadAngleGuns;
                if (_gunSets[_currentSet][i].NotAtShootAngle) ++noAngleGuns;
                if (_gunSets[_currentSet][i].reloaded == 0) ++reloadGuns;
            }
        }

        // 4903 when every entry is in dead angle, otherwise 4904 when every entry is off angle,
        // otherwise 4905; an empty set gives 0 >= 0 and so 4903.
        if(deadAngleGuns >= _gunSets[_currentSet].Count)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(4903);
        }
        else if (noAngleGuns >= _gunSets[_currentSet].Count)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(4904);
        }
        else
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(4905);
        }
    }

    /// <summary>
    /// Unity gives mouse pointers negative IDs, so only touches change the hover state, matching
    /// EnterFireButton.
    /// </summary>
    private void ExitFireButton(GameObject f, PointerEventData data)
    {
        if (data.pointerId < 0) return;
        _overFireBtn = false;
    }

    /// <summary>
    /// Allowed only on sets 0 and 1, the two slots in UseType, and only while the player ship is
    /// afloat.
    /// </summary>
    private void SwitchBulletType(GameObject b)
    {
        if (BulletTypeBtn == null) return;
        if (_currentSet > 1) return;
        if (NFLSceneManager.player == null) return;
        if (NFLSceneManager.player.sunk) return;
        // Flips between 0 and 1 and then refreshes the button before any gun is updated.
        if (UseType[_currentSet] == 0)
            UseType[_currentSet] = 1;
        else UseType[_currentSet] = 0;
        SetBulletTypeTexture();
        // Each gun takes the new ammo set and restarts its ammo-change reload, and one request
        // carries every changed gun number for the player's seat.
        try
        {
            Req_ChangeAmmoSet ammoSet = new Req_ChangeAmmoSet();
            ammoSet.seatID = NFLSceneManager.player.seatID;
            for (int i = 0; i < _gunSets[_currentSet].Count; i++)
            {
                if (_gunSets[_currentSet][i] != null)
                {
                    _gunSets[_currentSet][i].gunL.UsingAmmoSet = UseType[_currentSet];
                    _gunSets[_currentSet][i].ChangeAmmoSetReload();
                    ammoSet.gunSetID.Add(_gunSets[_currentSet][i].gunNum);
                }
            }
            NetManager.Send(ammoSet, CToSEventCode.EC_Req_ChangeAmmoSet);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
        if (NFLSceneManager.player == null) return;
        // This is a reference comparison, so the first frame with a player ship, or any change of
        // ship, rebuilds the gun sets.
        if (_currentShip != NFLSceneManager.player) Initialize();

        if (AimerSystem.GetFireAvailable())
            SetFirePic(true);
        else SetFirePic(false);

        // The fire picture is refreshed before this check, but controls need a completed
        // Initialize.
        if (!_init) return;
        if (Input.GetKeyDown(KeyCode.R))
            SwitchBulletType(null);
        if (Input.GetKeyDown(KeyCode.T))
            ChangeShootMode(null);
        // Space in salvo mode fires on the press and on every frame it is held. In single mode it
        // fires on the press and then each time the countdown expires while the key is held.
        if (Input.GetKeyDown(KeyCode.Space))
            if (_useSalvo) FireWeapons();
            else
            {
                _checkShot = 0.75f;
                FireWeapons();
            }
        else if (Input.GetKey(KeyCode.Space))
            if (_useSalvo) FireWeapons();
            else
            {
                if (_checkShot > 0.0001f) _checkShot -= Time.deltaTime * (_currentSet == 2 ? 1f : 5f);
                if (_checkShot <= 0.0001f)
                {
                    _checkShot = 0.75f;
                    FireWeapons();
                }
            }
        // Keys 1 to 3 select sets 0 to 2 and update the weapon icon; ChangeCurrentWeapon ignores
        // sets that are empty.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ChangeCurrentWeapon(0, true);
            TargetingSystem.SetIsOverRangeMax();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ChangeCurrentWeapon(1, true);
            TargetingSystem.SetIsOverRangeMax();
        }
        else if(Input.GetKeyDown(KeyCode.Alpha3))
        {
            ChangeCurrentWeapon(2, true);
            TargetingSystem.SetIsOverRangeMax();
        }
            // Hover-fire uses the same countdown as holding Space in single mode.
            if (_overFireBtn)
        {
            if(_checkShot > 0.0001f) _checkShot -= Time.deltaTime * (_currentSet == 2 ? 1f : 5f);
            if (_checkShot <= 0.0001f)
            {
                _checkShot = 0.75f;
                FireWeapons();
            }
        }
        // Example: with reloadMax 10 and reloadTime 4 the gauge shows 0.4, and it reaches 1 six
        // seconds later, where it is clamped.
        if (reloader != null && reloadTime < reloadMax)
        {
            reloadTime += Time.deltaTime;
            if(reloadTime > reloadMax) reloadTime = reloadMax;
            reloader.fillAmount = reloadTime / reloadMax;
        }
        // While the control status reports a targeted area, a shot is attempted every frame.
        if (m_ControlStatus != null && m_ControlStatus.IsTargetedArea)
        {
            FireWeapons();
        }
    }

    /// <summary>
    /// Clears every set before reading the new ship. If the player is null, the sets stay empty,
    /// _currentShip becomes null and _init is left unchanged.
    /// </summary>
    private void Initialize()
    {
        for(int i = 0; i < _gunSets.Length; i++)
        {
            _gunSets[i].Clear();
            _gunSetIDs[i].Clear();
        }
        _currentShip = NFLSceneManager.player;
        if (_currentShip == null) return;
        int curmIndex = -1;
        // Example: a ship whose guns fall only into sets 2 and 4 ends with _currentSet 2.
        _currentSet = 5;
        for (int i = 0; i < _currentShip.gunMounted.Length; i++)
        {
            if (_currentShip.gunMounted[i] != null)
            {
                // Order matters: gunType decides first, and default bullet types are checked only
                // for guns of other types. Guns matching none of the tests are left out of every
                // set.
                if (_currentShip.gunMounted[i].gunData.gunType == 0)
                {
                    if (_currentShip.shipData.gunSets[i].mainGun)
                        curmIndex = 0;
                    else curmIndex = 1;
                }
                else if (
                         _currentShip.gunMounted[i].gunData.gunType == 1 ||
                         _currentShip.gunMounted[i].gunData.gunType == 4 ||
                         _currentShip.gunMounted[i].gunData.gunType == 5
                        )
                    curmIndex = 2;
                else if (_currentShip.gunMounted[i].gunData.gunType == 2 ||
                         _currentShip.gunMounted[i].gunData.gunType == 3)
                    curmIndex = 4;
                else if (_currentShip.gunMounted[i].gunData.defaultBulletType[0] == 2 ||
                         _currentShip.gunMounted[i].gunData.defaultBulletType[1] == 2)
                    curmIndex = 3;
                else continue;

                _gunSets[curmIndex].Add(_currentShip.gunMounted[i].GetComponent<Wars_NavalGun>());
                _gunSetIDs[curmIndex].Add(i);
                if (curmIndex < _currentSet) _currentSet = curmIndex;
                
            }
        }

        // If the ship has no classified guns, _currentSet stays 5, which is outside the
        // five-slot arrays, so it falls back to the empty first set.
        if (_currentSet >= _gunSets.Length) _currentSet = 0;
        // The flag passed to the aimer is true only for set 2.
        AimerSystem.SetGunSetAimers(_gunSets[_currentSet], _currentSet == 2);
        if(_useSalvo)
        {
            ShootModeBtn.GetComponent<Image>().sprite = ShootModeSalvo;
            ShootModeBtn.GetComponent<Button>().spriteState = ShootModeSalvoState;
        }
        else
        {
            ShootModeBtn.GetComponent<Image>().sprite = ShootModeSingle;
            ShootModeBtn.GetComponent<Button>().spriteState = ShootModeSingleState;
        }
        CalBulletCount();
        _init = true;
    }

    /// <summary>
    /// Returns whether any barrel fired. Salvo tries every fire position of every gun in the set.
    /// Single mode steps the round-robin cursor until one barrel fires or the attempts reach
    /// firePosition length times the number of guns.
    /// </summary>
    private bool FireWeapons()
    {
        if (_currentShip.sunk) return false;
        // -1 marks the gauge as unset, so the scan below takes the first barrel's timer.
        reloadMax = reloadTime = -1f;

        bool result = false;
        bool multiShoot = false;
        multiShoot = _useSalvo;
        // Sets 2, 3 and 4 never fire as a salvo, whatever the salvo flag says.
        if(_currentSet == 2 || _currentSet == 3 || _currentSet == 4)
        {
            multiShoot = false;
        }
        if(multiShoot)
        {
            for(int i = 0; i < _gunSets[_currentSet].Count; i++)
            {
                for(int j = 0; j < _gunSets[_currentSet][i].gunL.data.firePosition.Length; j++)
                {
                    result = CheckAndShootGuns(i, j);
                    if (result) _isShooting = true;
                }
            }
        }
        else
        {
            // The cursor is wrapped against barrelCount before the loop and against gunFire length
            // inside it, moving to the next gun and back to gun 0 after the last one.
            int indexCtrl = 0;
            if (_shootSet >= _gunSets[_currentSet].Count) _shootSet = 0;
            if (_shootOrder >= _gunSets[_currentSet][_shootSet].gunG.barrelCount) _shootOrder = 0;
            while (indexCtrl < _gunSets[_currentSet][_shootSet].gunL.data.firePosition.Length * _gunSets[_currentSet].Count && !result)
            {
                result = CheckAndShootGuns(_shootSet, _shootOrder);
                if (result) _isShooting = true;
                ++indexCtrl;
                ++_shootOrder;
                if(_shootOrder >= _gunSets[_currentSet][_shootSet].gunL.data.gunFire.Length)
                {
                    _shootOrder = 0;
                    ++_shootSet;
                }
                if(_shootSet >= _gunSets[_currentSet].Count) _shootSet = 0;
            }
        }
        // Finds the barrel with the least reload remaining (maxReload minus its timer) and stops
        // early at one that is fully loaded. Example: timers 3 and 7 with maxReload 8 leave 5 and
        // 1, so the gauge shows 7/8.
        for(int i = 0; i < _gunSets[_currentSet].Count; i++)
        {
            for(int j = 0; j < _gunSets[_currentSet][i].reloadTimer.Length; j++)
            {
                if(reloadMax < 0f && reloadTime < 0f)
                {
                    reloadMax = _gunSets[_currentSet][i].gunG.maxReload;
                    reloadTime = _gunSets[_currentSet][i].reloadTimer[j];
                }
                else if (reloadMax - reloadTime > _gunSets[_currentSet][i].gunG.maxReload - _gunSets[_currentSet][i].reloadTimer[j])
                {
                    reloadMax = _gunSets[_currentSet][i].gunG.maxReload;
                    reloadTime = _gunSets[_currentSet][i].reloadTimer[j];
                }
                if (Mathf.Abs(reloadMax - reloadTime) <= 0.0001f) break;
            }
            if (Mathf.Abs(reloadMax - reloadTime) <= 0.0001f) break;
        }
        if (reloader != null) reloader.fillAmount = reloadTime / reloadMax;
        return result;
    }

    #region static fucntions

    /// <summary>
    /// Static entry point for other code; it does nothing until an instance has initialized.
    /// </summary>
    public static void DisplayeBulletTypeTexture()
    {
        if (_ins == null) return;
        if (!_ins._init) return;
        _ins.SetBulletTypeTexture();
    }

    public static void ShowAutoAimBtn(bool IsShow)
    {
        _ins.AutoAim.gameObject.SetActive(IsShow);
    }

    /// <summary>
    /// Called from Awake with type 0; 0 shows the HE label and any other value the AP label.
    /// </summary>
    private void InitBulletTypeText(int useType)
    {
        try
        {
            if (useType == 0)
            {
                BulletType.text = BulletType_HE;
            }
            else
            {
                BulletType.text = BulletType_AP;
            }
        }
        catch
        {
            if (useType == 0)
            {
                BulletType.text = "HE";
            }
            else
            {
                BulletType.text = "AP";
            }
        }
    }

    /// <summary>
    /// Uses the same mapping as InitBulletTypeText, read from the current set's UseType entry;
    /// callers reach it only for sets 0 and 1.
    /// </summary>
    private void SwitchBulletTypeText()
    {
        try
        {
            if (UseType[_currentSet] == 0)
            {
                BulletType.text = BulletType_HE;
            }
            else
            {
                BulletType.text = BulletType_AP;
            }
        }
        catch
        {
            if (UseType[_currentSet] == 0)
            {
                BulletType.text = "HE";
            }
            else
            {
                BulletType.text = "AP";
            }
        }
    }

    /// <summary>
    /// For sets 0 and 1 it shows the ammo button with the set's sprite and, when auto-aim is
    /// enabled, the auto-aim button. Other sets hide both and turn camera auto-aim off. Either way
    /// it ends by recounting bullets.
    /// </summary>
    private void SetBulletTypeTexture()
    {
        if (BulletTypeBtn == null) return;
        if (_currentSet <= 1)
        {
            BulletTypeBtn.sprite = this.HEAP[UseType[_currentSet]];
            BulletTypeBtn.gameObject.SetActive(true);
            if (Wars_Values.IsShowAutoAim)
            {
                AutoAim.SetActive(true);
            }
            SwitchBulletTypeText();
        }
        else
        {
            BulletTypeBtn.gameObject.SetActive(false);
            if (Wars_Values.IsShowAutoAim)
            {
                AutoAim.SetActive(false);
            }
            BattleCamera._ins.IsAutoAim = false;
            BattleCamera._ins.IsAutoToShowMakerHp = false;
        }
        CalBulletCount();
    }

    /// <summary>
    /// Sums each gun's bullets at index UseType for sets 0 and 1, or at index 0 for other sets.
    /// Example: two main guns holding 30 and 25 of type 1 show 55 when type 1 is selected.
    /// </summary>
    private void CalBulletCount()
    {
        bullet = 0;
        bool opt = false;
        if (_currentSet <= 1)
        {
            opt = true;
        }
        for(int i = 0; i < _gunSets[_currentSet].Count; i++)
        {
            if (opt)
            {
                bullet += _gunSets[_currentSet][i].gunL.bullets[UseType[_currentSet]];
            }
            else
            {
                bullet += _gunSets[_currentSet][i].gunL.bullets[0];
            }
        }
        BulletCount.text = bullet.ToString();
    }

    /// <summary>
    /// Static refresh for outside ammo changes; it is skipped until a ship has been assigned.
    /// </summary>
    public static void DisplayBulletCount()
    {
        if (_ins == null) return;
        if (_ins._currentShip == null) return;
        _ins.CalBulletCount();
    }

    /// <summary>
    /// Resets both ammo choices to 0 and redraws. Only the local selection and display change: no
    /// request is sent and the guns keep their ammo set.
    /// </summary>
    public static void ResetAmmoType()
    {
        if (_ins == null) return;
        if (_ins._currentShip == null) return;
        for (int i = 0; i < _ins.UseType.Length; i++ )
            _ins.UseType[i] = 0;
        _ins.SetBulletTypeTexture();
    }

    /// <summary>
    /// setID is compared with the mount indices in _gunSetIDs, so only shots from the selected set
    /// lower the shown count.
    /// </summary>
    public static void ReceivePlayerFireGun(int setID)
    {
        if (_ins == null) return;
        if (_ins._currentShip == null) return;
        _ins.BulletCountConsume(setID);
    }

    public void BulletCountConsume(int setID)
    {
        if (_gunSetIDs[_currentSet].Contains(setID))
        {
            --bullet;
            BulletCount.text = bullet.ToString();
        }
    }

    /// <summary>
    /// Ignores indices outside 0 to 4 and sets that are empty. Sets above 1 force single shots
    /// without touching _OriginalSalvoMode, so going back to set 0 or 1 restores the player's
    /// choice.
    /// </summary>
    public void ChangeCurrentWeapon(int i)
    {
        if (i < 0 || i >= 5) return;
        if (_gunSets[i] == null || _gunSets[i].Count == 0) return;
        _currentSet = i;
        if(_currentSet > 1)
        {
            _useSalvo = false;
            SetShootModeTexture();
            SetBulletTypeTexture();
        }
        else
        {
            _useSalvo = _OriginalSalvoMode;
            SetShootModeTexture();
            SetBulletTypeTexture();
        }
        AimerSystem.SetGunSetAimers(_gunSets[i], _currentSet == 2);
    }

    /// <summary>
    /// Works like the one-argument overload and can also update the weapon icon; the number keys
    /// use this version.
    /// </summary>
    public void ChangeCurrentWeapon(int i, bool setIcon)
    {
        if (i < 0 || i >= 5) return;
        if (_gunSets[i] == null || _gunSets[i].Count == 0) return;
        _currentSet = i;
        if (_currentSet > 1)
        {
            _useSalvo = false;
            SetShootModeTexture();
            SetBulletTypeTexture();
        }
        else
        {
            _useSalvo = _OriginalSalvoMode;
            SetShootModeTexture();
            SetBulletTypeTexture();
        }
        AimerSystem.SetGunSetAimers(_gunSets[i], _currentSet == 2);
        if(setIcon)
            UIManager.ins.GetCompByName<BattleWeaponIcon>("WeaponIcon").SetWeaponIcon(i);
    }

    /// <summary>
    /// Fires barrel shootOrder of gun shootSets in the current set and returns the gun's result.
    /// </summary>
    private bool CheckAndShootGuns(int shootSets, int shootOrder)
    {
        var gun = _gunSets[_currentSet][shootSets];
        return gun.ShootGuns(shootOrder);
    }

    #endregion [end static methods]

    #region static intefaces

    /// <summary>
    /// The first gun stands for the whole selected set; returns null when there is no instance or
    /// the set is empty. Unlike the range query, it does not require initialization.
    /// </summary>
    public static Wars_NavalGun GetCurrentSetGun()
    {
        if (_ins == null) return null;
        if (_ins._gunSets == null || _ins._gunSets.Length == 0) return null;
        if (_ins._gunSets[_ins._currentSet] == null ||
            _ins._gunSets[_ins._currentSet].Count == 0) return null;
        return _ins._gunSets[_ins._currentSet][0];
    }

    /// <summary>
    /// Returns -1 for no range: no instance, not yet initialized, or an empty set. Otherwise the
    /// first gun's maximum range stands for the set.
    /// </summary>
    public static float GetPlayerCurrentGunRange()
    {
        if (_ins == null) return -1;
        if (!_ins._init) return -1;
        if (_ins._gunSets == null || _ins._gunSets.Length == 0) return -1;
        if (_ins._gunSets[_ins._currentSet] == null ||
            _ins._gunSets[_ins._currentSet].Count == 0) return -1;
        return _ins._gunSets[_ins._currentSet][0].GetMaxFiringRange();
    }

    #endregion end
}
