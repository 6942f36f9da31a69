/*
 * Shows the stats of the ship in the selected dock slot as number labels and bar widths.
 * UpdateShipInfo drives each refresh and hides the panel when there is no usable ship. Otherwise
 * _checkAllProperty rebuilds HP, displacement, speed and the best weapon damages from the ship
 * config, the fitted guns and the part bonuses. A matching camouflage appearance config can then
 * add further HP and speed percentages. Extra rows for torpedo and antisub damage, and the
 * background height, depend on which of those weapons exist. The bar maxima come from
 * _checkAllPropertyMax, which runs once in Awake, so they stay the same for the object's lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BasicShipInfo : BaseUIClass
{
    public Text ShipName;

    public Text[] InfoTitleText;
    public Text[] InfoValueText;
    public RectTransform[] InfoBar;

    public GameObject OpenShipDetail;

    public RectTransform BGPic;

    //For counting
    private enum WeaponInfoType
    {
        None,
        Torpedo,
        Antisub,
        Both
    }

    /// <summary>
    /// Current values for the selected ship. They are rebuilt on every UpdateShipInfo call, after
    /// _clearOldValue has zeroed them.
    /// </summary>
    private int _hp;
    private int _displacement;
    private float _moveSpeed;
    private int _mainGunDmg;
    private int _torpedoDmg;
    private int _antisubDmg;

    /// <summary>
    /// Bar denominators. They are loaded once from the ship max-value config in Awake and are not
    /// changed afterwards.
    /// </summary>
    private int _hpMax;
    private int _displacementMax;
    private float _moveSpeedMax;
    private int _mainGunDmgMax;
    private int _torpedoDmgMax;
    private int _antisubDmgMax;

    /// <summary>
    /// Which optional weapon rows are shown. _checkAllProperty sets it from the final torpedo and
    /// antisub damage, and UpdateShipInfo reads it for the layout and for bar 4.
    /// </summary>
    private WeaponInfoType _weaponInfoType;

    /// <summary>
    /// Background heights for zero, one and two extra weapon rows, in that order. Only the y of
    /// BGPic.sizeDelta changes.
    /// </summary>
    private float _height1 = 297f;
    private float _height2 = 352f;
    private float _height3 = 407f;

    /// <summary>
    /// Scratch vectors reused for each sizeDelta and localScale write.
    /// </summary>
    private Vector2 _tmpVec2 = new Vector2();
    private Vector3 _tmpVec3 = new Vector3();
    
    public BasicShipInfo(){}

    #region interface
    public void Init()
    {
    }
    /// <summary>
    /// Showing the panel also calls Init, which is empty here. Hiding it only deactivates the
    /// object.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);

        if (isVisible == true)
        {
            Init();
        }
    }
    public void EnableDetailButton(bool enable)
    {
        OpenShipDetail.SetActive(enable);
    }
    public void UpdateShipInfo()
    {
        // A negative dock index means nothing is selected, so the panel is hidden and no stats are
        // read.
        if (Wars_Values.p_data.GetDockSelected() < 0)
        {
            SetVisible(false);
            return;
        }

        PlayerData.PLAYERSHIP playerShip;
        playerShip = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()];

        int shipType;
        shipType = playerShip.shipClass;

        // A negative ship class marks an empty dock slot.
        if (shipType < 0)
        {
            SetVisible(false);
            return;
        }

        // The panel is shown before the config lookup. If that lookup fails, the object is
        // deactivated again just below.
        SetVisible(true);

        Wars_ObjectData shipInfo;
        shipInfo = Wars_Values.ShipInfo(shipType);

        Dictionary<int, float> partPropertyDic = null;
        // partPropertyDic stays null when this ship type has no part bonuses, and it is passed
        // unchanged to CommonFunc.GetShipPropertyValue.
        Wars_Values.p_data.shipsPartPropertyDic.TryGetValue(shipType, out partPropertyDic);

        if (shipInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        // Must run before the appearance step below. It zeroes and recomputes _hp and _moveSpeed,
        // and that step then raises them.
        _checkAllProperty(shipInfo, partPropertyDic);

        //Ship name
        string tmp;
        // A missing name leaves tmp null, so the label is set to null.
        Wars_Values.typesShipNameDic.TryGetValue(shipType, out tmp);
        ShipName.text = tmp;

        //Appearance
        int camouflage = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].camouflage;
        // Only the first appearance entry whose AppearanceID matches the camouflage is used, and
        // the break ends the search. Property types other than 5 and 11 are ignored. A type with
        // no value at the same index is skipped.
        if (camouflage >= 0)
        {
            List<NorneDor.WarsAppearanceCfg> cfgList = null;
            cfgList = Singleton<NorneDor.CfgMgr>.Instance.GetFromMultipleDic<NorneDor.WarsAppearanceCfg>(NorneDor.CfgType.WarsAppearance, shipType);

            if (cfgList != null)
            {
                float value = 0;

                for (int i = 0; i < cfgList.Count; i++)
                {
                    if (cfgList[i].AppearanceID == camouflage)
                    {
                        List<int> propTypeList = cfgList[i].PropertyType;
                        List<int> propValueList = cfgList[i].PropertyValue;

                        for (int j = 0; j < propTypeList.Count; j++)
                        {
                            if (propValueList.Count > j)
                            {
                                // Type 5 raises speed and type 11 raises HP by a percentage.
                                // Example: _moveSpeed 27 with value 10 gives 27 + 27*10*0.01 =
                                // 29.7. _hp 1000 with value 15 gives 1000 + (int)150 = 1150,
                                // because the HP bonus is truncated to int while speed keeps its
                                // fraction.
                                switch (propTypeList[j])
                                {
                                    case 5:
                                        value = _moveSpeed;
                                        value = value + value * propValueList[j] * 0.01f;
                                        _moveSpeed = value;
                                        break;
                                    case 11:
                                        value = _hp;
                                        value = value + (int)(value * propValueList[j] * 0.01f);
                                        _hp = (int)value;
                                        break;
                                }
                            }
                        }

                        break;
                    }
                }
            }
        }

        //Show info
        InfoValueText[0].text = _hp.ToString();
        InfoValueText[1].text = _displacement.ToString();
        // The "f1" format shows one decimal, so 29.7 stays 29.7 and 27 prints as 27.0.
        InfoValueText[2].text = _moveSpeed.ToString("f1");    //0.0
        InfoValueText[3].text = _mainGunDmg.ToString();

        NorneDor.WarsPropertyCfg infoCfg = null;

        // Rows 4 and 5 are toggled through the parent of their title text. Their titles come from
        // property configs 27 and 28, the same IDs used for the torpedo and antisub bonuses and
        // maxima. The background grows by one fixed height for each row shown.
        switch (_weaponInfoType)
        {
            case WeaponInfoType.None:
                InfoTitleText[4].transform.parent.gameObject.SetActive(false);
                InfoTitleText[5].transform.parent.gameObject.SetActive(false);
                _tmpVec2.x = BGPic.sizeDelta.x;
                _tmpVec2.y = _height1;
                BGPic.sizeDelta = _tmpVec2;
                break;
            case WeaponInfoType.Torpedo:
                infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 27);
                InfoTitleText[4].text = infoCfg.PropertyName;
                InfoValueText[4].text = _torpedoDmg.ToString();
                InfoTitleText[4].transform.parent.gameObject.SetActive(true);
                InfoTitleText[5].transform.parent.gameObject.SetActive(false);
                _tmpVec2.x = BGPic.sizeDelta.x;
                _tmpVec2.y = _height2;
                BGPic.sizeDelta = _tmpVec2;
                break;
            case WeaponInfoType.Antisub:
                infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 28);
                InfoTitleText[4].text = infoCfg.PropertyName;
                InfoValueText[4].text = _antisubDmg.ToString();
                InfoTitleText[4].transform.parent.gameObject.SetActive(true);
                InfoTitleText[5].transform.parent.gameObject.SetActive(false);
                _tmpVec2.x = BGPic.sizeDelta.x;
                _tmpVec2.y = _height2;
                BGPic.sizeDelta = _tmpVec2;
                break;
            // With both weapons present, row 4 is torpedo and row 5 is antisub.
            case WeaponInfoType.Both:
                infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 27);
                InfoTitleText[4].text = infoCfg.PropertyName;
                infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 28);
                InfoTitleText[5].text = infoCfg.PropertyName;
                InfoValueText[4].text = _torpedoDmg.ToString();
                InfoValueText[5].text = _antisubDmg.ToString();
                InfoTitleText[4].transform.parent.gameObject.SetActive(true);
                InfoTitleText[5].transform.parent.gameObject.SetActive(true);
                _tmpVec2.x = BGPic.sizeDelta.x;
                _tmpVec2.y = _height3;
                BGPic.sizeDelta = _tmpVec2;
                break;
        }

        //Progress bar
        _tmpVec3.y = 1;
        // Each bar is scaled on x only, by value / max. For example, HP 1150 against a max of 2000
        // gives a scale of 0.575. Nothing here clamps a value that is above its max.
        _tmpVec3.z = 1;

        _tmpVec3.x = (float)_hp / (float)_hpMax;
        InfoBar[0].localScale = _tmpVec3;

        _tmpVec3.x = (float)_displacement / (float)_displacementMax;
        InfoBar[1].localScale = _tmpVec3;

        _tmpVec3.x = _moveSpeed / _moveSpeedMax;
        InfoBar[2].localScale = _tmpVec3;

        _tmpVec3.x = (float)_mainGunDmg / (float)_mainGunDmgMax;
        InfoBar[3].localScale = _tmpVec3;

        // Bar 4 shows antisub only when antisub is the single extra weapon. For Torpedo, Both and
        // None it shows the torpedo ratio.
        _tmpVec3.x = _weaponInfoType == WeaponInfoType.Antisub ? (float)_antisubDmg / (float)_antisubDmgMax : (float)_torpedoDmg / (float)_torpedoDmgMax;
        InfoBar[4].localScale = _tmpVec3;

        // Bar 5 always shows antisub, and it is set even when its row is hidden.
        _tmpVec3.x = (float)_antisubDmg / (float)_antisubDmgMax;
        InfoBar[5].localScale = _tmpVec3;
    }
    public void UpdateUI()
    {

    }
    #endregion

    #region private
    private void _addNetworkEvent()
    {
    }
    private void _removeNetworkEvent()
    {
    }

    private void _addDelegate()
    {
        // Bound in Awake and cleared in OnDestroy.
        UGUIListener.Get(OpenShipDetail).onClick = _onOpenShipDetail;
    }
    private void _removeDelegate()
    {
        UGUIListener.Get(OpenShipDetail).onClick = null;
    }
    #endregion

    #region listener
    private void _onOpenShipDetail(GameObject obj)
    {
        // Opens the detail panel. No ship data is passed from here.
        UIManager.ins.SetUIVisible<DetailShipInfoPanel>("DetailShipInfoPanel", true);
    }
    #region Network Event
    #endregion
    #endregion

    #region function
    /// <summary>
    /// Builds the current stat values for the selected dock ship. It goes through each gun slot
    /// that has a valid ID and known gun data. For each category (main gun, the three torpedo
    /// types, depth charge) it keeps the highest damage, so these values are maxima, not sums. Each
    /// damage then gets a percentage bonus from partPropertyDic, the weapon row type is chosen, and
    /// HP, displacement and speed are derived. With a null shipInfo, the values are only zeroed and
    /// _weaponInfoType is left as it was.
    /// </summary>
    private void _checkAllProperty(Wars_ObjectData shipInfo, Dictionary<int, float> partPropertyDic)
    {
        _clearOldValue();

        if (shipInfo == null)
        {
            return;
        }

        // Reads the gun list from the dock ship directly instead of taking it as a parameter, so
        // it depends on GetDockSelected still being valid.
        PlayerData.PLAYERSHIP.GUN[] shipGuns = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns;

        Wars_GlobalGunData gunInfo = null;
        int value = 0;

        for (int i = 0; i < shipGuns.Length; ++i)
        {
            if (shipGuns[i].gunID < 0)
            {
                continue;
            }

            gunInfo = Wars_Values.GunInfo(shipGuns[i].gunID);

            if (gunInfo == null)
            {
                continue;
            }

            if (gunInfo.gunType == (int)NorneDor.WarsGunType.MainGun)
            {
                value = Wars_Values.GunInfo(shipGuns[i].gunID).damage;

                if (value > _mainGunDmg)
                {
                    _mainGunDmg = value;
                }
            }
            else if (gunInfo.gunType == (int)NorneDor.WarsGunType.Torpedo ||
                     gunInfo.gunType == (int)NorneDor.WarsGunType.TorpedoM ||
                     gunInfo.gunType == (int)NorneDor.WarsGunType.TorpedoL)
            {
                value = gunInfo.damage;

                if (value > _torpedoDmg)
                {
                    _torpedoDmg = value;
                }
            }
            else if (gunInfo.gunType == (int)NorneDor.WarsGunType.DepthCharge)
            {
                value = gunInfo.damage;

                if (value > _antisubDmg)
                {
                    _antisubDmg = value;
                }
            }
        }

        // Each bonus is a percentage, truncated to int before it is added. Damage 120 with a bonus
        // of 25 gives 120 + (int)30 = 150. A category with no gun stays 0 whatever its bonus.
        _mainGunDmg = _mainGunDmg + (int)(_mainGunDmg * (CommonFunc.GetShipPropertyValue(partPropertyDic, 26) * 0.01f));
        _torpedoDmg = _torpedoDmg + (int)(_torpedoDmg * (CommonFunc.GetShipPropertyValue(partPropertyDic, 27) * 0.01f));
        _antisubDmg = _antisubDmg + (int)(_antisubDmg * (CommonFunc.GetShipPropertyValue(partPropertyDic, 28) * 0.01f));

        // Decided from the damage after bonuses. A category counts as present only when its damage
        // is above zero.
        bool hasTorpedo = _torpedoDmg > 0 ? true : false;
        bool hasAntisub = _antisubDmg > 0 ? true : false;

        if (hasTorpedo && hasAntisub)
        {
            _weaponInfoType = WeaponInfoType.Both;
        }
        else if (hasTorpedo)
        {
            _weaponInfoType = WeaponInfoType.Torpedo;
        }
        else if (hasAntisub)
        {
            _weaponInfoType = WeaponInfoType.Antisub;
        }
        else
        {
            _weaponInfoType = WeaponInfoType.None;
        }

        _hp = shipInfo.maxHp;
        // HP follows the same percentage rule, applied to the config maxHp: 1000 with a bonus of
        // 10 gives 1100.
        _hp = _hp + (int)(shipInfo.maxHp * (CommonFunc.GetShipPropertyValue(partPropertyDic, 11) * 0.01));

        _displacement = Singleton<CommonFunc>.Instance.GetCurrentShipDis();

        // Speed falls linearly as displacement rises. The (1 - fullLoadSpeed) share of maxSpeed is
        // always kept. The fullLoadSpeed share scales with how far displacement sits below
        // maxDisplace. Example: maxSpeed 30, fullLoadSpeed 0.2 and displacement 1500 between 1000
        // and 2000 give 30*0.8 + 0.5*30*0.2 = 27. Only shipData[0] is read.
        _moveSpeed = shipInfo.maxSpeed * (1.0f - shipInfo.shipData[0].fullLoadSpeed) +
        (1.0f - (float)(Singleton<CommonFunc>.Instance.GetCurrentShipDis() - shipInfo.shipData[0].minDisplace) /
                                    (float)(shipInfo.shipData[0].maxDisplace - shipInfo.shipData[0].minDisplace)) *
                        shipInfo.maxSpeed * shipInfo.shipData[0].fullLoadSpeed;

        // The speed part bonus keeps its fraction: 27 with a bonus of 10 gives 29.7.
        _moveSpeed = _moveSpeed + _moveSpeed * (CommonFunc.GetShipPropertyValue(partPropertyDic, 5) * 0.01f);
    }
    /// <summary>
    /// Fills the bar maxima, keyed by the same property IDs used for the row titles and bonuses: 11
    /// HP, 29 displacement, 5 speed, 26 main gun, 27 torpedo, 28 antisub.
    /// </summary>
    private void _checkAllPropertyMax()
    {
        NorneDor.WarsShipMaxValueCfg shipMaxValueCfg = null;

        shipMaxValueCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsShipMaxValueCfg>(NorneDor.CfgType.WarsShipMaxValue, 11);
        _hpMax = shipMaxValueCfg.Max;

        shipMaxValueCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsShipMaxValueCfg>(NorneDor.CfgType.WarsShipMaxValue, 29);
        _displacementMax = shipMaxValueCfg.Max;

        shipMaxValueCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsShipMaxValueCfg>(NorneDor.CfgType.WarsShipMaxValue, 5);
        _moveSpeedMax = shipMaxValueCfg.Max;

        shipMaxValueCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsShipMaxValueCfg>(NorneDor.CfgType.WarsShipMaxValue, 26);
        _mainGunDmgMax = shipMaxValueCfg.Max;

        shipMaxValueCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsShipMaxValueCfg>(NorneDor.CfgType.WarsShipMaxValue, 27);
        _torpedoDmgMax = shipMaxValueCfg.Max;

        shipMaxValueCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsShipMaxValueCfg>(NorneDor.CfgType.WarsShipMaxValue, 28);
        _antisubDmgMax = shipMaxValueCfg.Max;
    }

    /// <summary>
    /// Resets only the current values. _weaponInfoType and the maxima are kept.
    /// </summary>
    private void _clearOldValue()
    {
        _hp = 0;
        _displacement = 0;
        _moveSpeed = 0;
        _mainGunDmg = 0;
        _torpedoDmg = 0;
        _antisubDmg = 0;
    }
    #endregion

    #region MonoBehaviour
    /// <summary>
    /// Titles for the four fixed rows are set once here. Rows 4 and 5 are titled in UpdateShipInfo
    /// because their contents vary.
    /// </summary>
    private void Awake()
    {
        NorneDor.WarsPropertyCfg infoCfg = null;

        infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 11);
        InfoTitleText[0].text = infoCfg.PropertyName;

        infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 29);
        InfoTitleText[1].text = infoCfg.PropertyName;

        infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 5);
        InfoTitleText[2].text = infoCfg.PropertyName;

        infoCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsPropertyCfg>(NorneDor.CfgType.WarsProperty, 26);
        InfoTitleText[3].text = infoCfg.PropertyName;

        _checkAllPropertyMax();

        _addDelegate();
        _addNetworkEvent();
        
    }
    private void Update()
    {

    }
    /// <summary>
    /// Unbinds the click handler that Awake bound.
    /// </summary>
    private void OnDestroy()
    {
        _removeNetworkEvent();
        _removeDelegate();
    }
    #endregion
}
