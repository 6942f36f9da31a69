/*
 * Shows the detailed stats of the ship in the currently selected dock and lets the player sell it.
 * Each time the panel is made visible, it recomputes every stat from the ship class data, the
 * ship's part bonuses and its camouflage bonus, writes them into fixed rows, and resizes the
 * scroll content to fit the weapon rows it shows. Awake fills the fixed row titles and unit
 * strings from the string table and registers the sell button and server listeners, and OnDestroy
 * removes them. Selling checks the player level, shows a confirm box with the computed price, and
 * on OK sends the request. The server reply closes the waiting box and, on success, closes the
 * panel too.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MsgClass;

using NorneDor;

public class DetailShipInfoPanel : BaseUIClass
{
    /// <summary>
    /// Most of these are keys into Wars_Values.stringsDic for labels, units and messages, looked up
    /// in Awake and MessageBoxSell; SellLimitMsg is passed to GamePlayUtility.StringReplaceDigit
    /// instead.
    /// </summary>
    public const int SellText = 822;
    public const int SilverCoinMsg = 1231;
    public const int SellPrice = 2020;
    public const int WinTitle = 2211;
    public const int SunkTitle = 2212;
    public const int GameTimeTitle = 2213;
    public const int GetTimeTitle = 2214;
    public const int TonMsg = 127;
    public const int ThousandMeterMsg = 128;
    public const int DayMsg = 1042;
    public const int HrMsg = 1043;
    public const int MinMsg = 1044;
    public const int DegreeMsg = 2232;
    public const int SellLimitMsg = 2176;

    /// <summary>
    /// _onSellShip refuses when p_level &lt; 4, so level 4 and above may sell; the same number is
    /// inserted into the refusal message.
    /// </summary>
    public const int SellLimitLv = 4;

    public Text ShipName;
    public Text ShipBtnText;
    /// <summary>
    /// InfoTitleText and InfoValueText are parallel: index i of each array is one row. Rows 0 to 11
    /// are build date, service time, wins, sunk, hp, displacement, speed, main gun damage, gun
    /// range, sight, turn and score. Rows 12 to 14 are optional weapon rows whose parent objects
    /// are switched on and off.
    /// </summary>
    public Text[] InfoTitleText;
    public Text[] InfoValueText;
    public RectTransform ContentSize;
    public ScrollRect ScrollContent;
    public GameObject SellBtn;

    /// <summary>
    /// _checkAllProperty computes these fields and UpdateShipInfo reads them; _clearOldValue resets
    /// them before each computation.
    /// </summary>
    private int _win;
    private int _shipSunk;
    private int _hp;
    private int _displacement;
    private float _moveSpeed;
    private int _mainGunDmg;
    private float _mainGunRng;
    private float _fieldOfView;
    private int _turnSpeed;
    private int _scoreRank;
    private int _torpedoDmg;
    private float _torpedoRng;
    private int _antisubDmg;
    /// <summary>
    /// Chosen from whether the final torpedo and antisub damage are above zero; it decides which of
    /// rows 12 to 14 are shown.
    /// </summary>
    private WeaponInfoType _weaponInfoType;

    /// <summary>
    /// Content heights for zero, one, two and three weapon rows, each step adding 46 (599 + 46 =
    /// 645). None uses _height1, Antisub _height2, Torpedo _height3 and Both _height4.
    /// </summary>
    private float _height1 = 599.0f;
    private float _height2 = 645.0f;
    private float _height3 = 691.0f;
    private float _height4 = 737.0f;
    /// <summary>
    /// sizeDelta is a struct property, so the new size is built in this reused vector and assigned
    /// as a whole.
    /// </summary>
    private Vector2 _tmpVec2 = new Vector2();

    /// <summary>
    /// The unit titles stay empty until Awake loads them, and they are appended to the values in
    /// UpdateShipInfo.
    /// </summary>
    private string _buildDate = string.Empty;
    private string _serviceTime = string.Empty;
    private string _dayTitle = string.Empty;
    private string _hrTitle = string.Empty;
    private string _minTitle = string.Empty;
    private string _tonTitle = string.Empty;
    private string _thousandMeterTitle = string.Empty;
    private string _degreeTitle = string.Empty;

    public void Init()
    {
        UpdateShipInfo();
    }

    /// <summary>
    /// The object is activated before Init runs. UpdateShipInfo may deactivate it again when the
    /// class has no ship info, but the ReturnPanel call below still follows.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        base.gameObject.SetActive(isVisible);
        if (isVisible)
        {
            Init();
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetOpenTypeAndOpen(ReturnPanel.OpenPanelType.ShipDetail, this);
        }
    }

    public void UpdateShipInfo()
    {
        // A negative selection means no dock is chosen, and the fields and texts keep their
        // previous contents.
        if (Wars_Values.p_data.GetDockSelected() < 0)
        {
            return;
        }
        int shipClass = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass;
        // A negative class is treated as no ship here, and the panel is left as it was.
        if (shipClass < 0)
        {
            return;
        }
        Wars_ObjectData shipInfo = Wars_Values.ShipInfo(shipClass);

        Dictionary<int, float> partPropertyDic = null;
        // When the class has no part entry, partPropertyDic stays null and is passed on as null to
        // _checkAllProperty.
        Wars_Values.p_data.shipsPartPropertyDic.TryGetValue(shipClass, out partPropertyDic);

        if (shipInfo == null)
        {
            base.gameObject.SetActive(false);
            return;
        }

        // This fills every cached field, so it must run before the text assignments below.
        _checkAllProperty(shipInfo, partPropertyDic);

        string tmpStr;
        // On a missing name, TryGetValue leaves tmpStr null and the name text is set to null.
        Wars_Values.typesShipNameDic.TryGetValue(shipClass, out tmpStr);
        ShipName.text = tmpStr;
        InfoValueText[0].text = _buildDate;
        InfoValueText[1].text = _serviceTime;
        InfoValueText[2].text = _win.ToString();
        InfoValueText[3].text = _shipSunk.ToString();
        InfoValueText[4].text = _hp.ToString();
        InfoValueText[5].text = _displacement.ToString() + _tonTitle;
        // "f1" rounds to one decimal, so 32.46 shows as 32.5, followed by the distance unit, "/"
        // and the hour unit.
        InfoValueText[6].text = _moveSpeed.ToString("f1") + _thousandMeterTitle + "/" + _hrTitle;
        InfoValueText[7].text = _mainGunDmg.ToString();
        InfoValueText[8].text = _mainGunRng.ToString("f1") + _thousandMeterTitle;
        InfoValueText[9].text = _fieldOfView.ToString("f1") + _thousandMeterTitle;
        InfoValueText[10].text = _turnSpeed.ToString() + _degreeTitle;
        InfoValueText[11].text = _scoreRank.ToString();

        WarsPropertyCfg cfg = null;
        // Each case sets the titles from WarsPropertyCfg names and the values of the visible
        // weapon rows, toggles the row parents, and sets the matching content height. Antisub
        // damage uses row 12 when shown alone and row 14 in Both.
        switch (_weaponInfoType)
        {
            case WeaponInfoType.None:
                InfoTitleText[12].transform.parent.gameObject.SetActive(false);
                InfoTitleText[13].transform.parent.gameObject.SetActive(false);
                InfoTitleText[14].transform.parent.gameObject.SetActive(false);
                // Only the height changes, and the current width is copied back unchanged.
                _tmpVec2.x = ContentSize.sizeDelta.x;
                _tmpVec2.y = _height1;
                ContentSize.sizeDelta = _tmpVec2;
                break;
            case WeaponInfoType.Torpedo:
                cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.TorpedoAtk);
                InfoTitleText[12].text = cfg.PropertyName;
                cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.TorpedoRange);
                InfoTitleText[13].text = cfg.PropertyName;
                InfoValueText[12].text = _torpedoDmg.ToString();
                InfoValueText[13].text = _torpedoRng.ToString("f1") + _thousandMeterTitle;
                InfoTitleText[12].transform.parent.gameObject.SetActive(true);
                InfoTitleText[13].transform.parent.gameObject.SetActive(true);
                InfoTitleText[14].transform.parent.gameObject.SetActive(false);
                _tmpVec2.x = ContentSize.sizeDelta.x;
                _tmpVec2.y = _height3;
                ContentSize.sizeDelta = _tmpVec2;
                break;
            case WeaponInfoType.Antisub:
                cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.SubAntiAtk);
                InfoTitleText[12].text = cfg.PropertyName;
                InfoValueText[12].text = _antisubDmg.ToString();
                InfoTitleText[12].transform.parent.gameObject.SetActive(true);
                InfoTitleText[13].transform.parent.gameObject.SetActive(false);
                InfoTitleText[14].transform.parent.gameObject.SetActive(false);
                _tmpVec2.x = ContentSize.sizeDelta.x;
                _tmpVec2.y = _height2;
                ContentSize.sizeDelta = _tmpVec2;
                break;
            case WeaponInfoType.Both:
                cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.TorpedoAtk);
                InfoTitleText[12].text = cfg.PropertyName;
                cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.TorpedoRange);
                InfoTitleText[13].text = cfg.PropertyName;
                cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.SubAntiAtk);
                InfoTitleText[14].text = cfg.PropertyName;
                InfoValueText[12].text = _torpedoDmg.ToString();
                InfoValueText[13].text = _torpedoRng.ToString("f1") + _thousandMeterTitle;
                InfoValueText[14].text = _antisubDmg.ToString();
                InfoTitleText[12].transform.parent.gameObject.SetActive(true);
                InfoTitleText[13].transform.parent.gameObject.SetActive(true);
                InfoTitleText[14].transform.parent.gameObject.SetActive(true);
                _tmpVec2.x = ContentSize.sizeDelta.x;
                _tmpVec2.y = _height4;
                ContentSize.sizeDelta = _tmpVec2;
                break;
        }
        // A normalized position of 1 is the top of a ScrollRect, so each refresh starts scrolled
        // to the first row.
        ScrollContent.verticalNormalizedPosition = 1;
    }

    public void UpdateUI()
    {

    }

    private void _addNetworkEvent()
    {
        // This is registered once in Awake and removed in OnDestroy, so replies are still handled
        // while the panel is hidden.
        EventClass.AddListener(SToCEventCode.SellShipS, _receiveSellShipSuccess);
        EventClass.AddErrorListener(SToCEventCode.SellShipS, _receiveSellShipError);
    }

    private void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.SellShipS, _receiveSellShipSuccess);
        EventClass.RemoveErrorListener(SToCEventCode.SellShipS, _receiveSellShipError);
    }

    private void _addDelegate()
    {
        // Assigning onClick replaces any earlier handler, and _removeDelegate clears it by setting
        // null.
        UGUIListener.Get(SellBtn).onClick = _onSellShip;
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(SellBtn).onClick = null;
    }

    private void _receiveSellShipSuccess(SessionData sd)
    {
        // This closes the waiting box opened in _onSendSellRequest, and then the panel closes
        // through the ReturnPanel it opened with in SetVisible.
        MessageBox.GotoNext(MessageBoxType.SellShipWaiting);
        UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").OnCloseEvent();
    }

    private void _receiveSellShipError(SessionData sd)
    {
        // On error only the waiting box closes, and the panel stays open on the same ship.
        MessageBox.GotoNext(MessageBoxType.SellShipWaiting);
    }

    private void _onSellShip(GameObject obj)
    {
        if (Wars_Values.p_data.p_level < SellLimitLv)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(GamePlayUtility.StringReplaceDigit(SellLimitMsg, SellLimitLv.ToString()));
        }
        else
        {
            MessageBoxSell();
        }
    }
    /// <summary>
    /// Price = class sell value + (front+mid+rear belt armor) × armorSellBelt + (front+mid+rear
    /// deck armor) × armorSellDeck, from shipData[0]. For example, sell 1000, belt 10+20+10=40 at 5
    /// and deck 5+5+5=15 at 4 give 1000+200+60 = 1260. It reads the selected dock without checking
    /// for a negative index.
    /// </summary>
    private void MessageBoxSell()
    {
        int shipClass = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].shipClass;
        int sell = Wars_Values.ShipInfo(shipClass).sell;
        int belt = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.beltArmorF + Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.beltArmorM + Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.beltArmorR;
        int deck = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.deckArmorF + Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.deckArmorM + Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].armor.deckArmorR;
        sell += Wars_Values.ShipInfo(shipClass).shipData[0].armorSellBelt * belt;
        sell += Wars_Values.ShipInfo(shipClass).shipData[0].armorSellDeck * deck;

        // The content joins the SellPrice string, the price, the SilverCoinMsg string, a newline
        // and string 3559. Pressing OK calls _onSendSellRequest.
        MessageBox.Show(new MessageBoxInfo
        {
            titleStrId = 3558,
            contentStr = Wars_Values.stringsDic[SellPrice] + sell + Wars_Values.stringsDic[SilverCoinMsg] + "\n" + Wars_Values.stringsDic[3559],
            isShowCancel = true,
            isShowWarning = true,
            okDelegate = _onSendSellRequest
        });
    }
    /// <summary>
    /// The request is sent first and then the waiting box is shown; one of the sell reply handlers
    /// closes it. The method returns true to the message box.
    /// </summary>
    private bool _onSendSellRequest()
    {
        _requestSellShip();
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.SellShipWaiting);
        return true;
    }

    private void _requestSellShip()
    {
        try
        {
            // dockID is the selection at send time, so the reply refers to whatever dock was
            // selected when OK was pressed.
            Req_SellShip send = new Req_SellShip
            {
                dockID = Wars_Values.p_data.GetDockSelected()
            };
            NetManager.Send(send, CToSEventCode.SellShipR, null);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// Resets the fields, then takes the best base weapon values from the mounted guns, reads the
    /// camouflage percent bonuses, and applies part and camouflage bonuses together to each stat.
    /// </summary>
    private void _checkAllProperty(Wars_ObjectData shipInfo, Dictionary<int, float> partPropertyDic)
    {
        _clearOldValue();
        if (shipInfo == null) return;

        PlayerData.PLAYERSHIP playerShip = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()];
        PlayerData.PLAYERSHIP.GUN[] guns = Wars_Values.p_data.p_ships[Wars_Values.p_data.GetDockSelected()].guns;
        Wars_GlobalGunData gunInfo = null;
        int tmpIntValue = 0;
        float tmpFloatValue = 0.0f;
        for (int i = 0; i < guns.Length; i++)
        {
            // A negative gunID is an empty mount, and a gun id with no GunInfo is also skipped.
            if (guns[i].gunID < 0) continue;

            gunInfo = Wars_Values.GunInfo(guns[i].gunID);
            if (gunInfo == null) continue;

            // Damage and range are maximized separately, so they may come from different cannons.
            // The three torpedo types are pooled in the next branch.
            if (gunInfo.gunType == (int)Wars_GunType.Cannon)
            {
                tmpIntValue = Wars_Values.GunInfo(guns[i].gunID).damage;
                if (tmpIntValue > _mainGunDmg) _mainGunDmg = tmpIntValue;

                tmpFloatValue = gunInfo.Range;
                if (tmpFloatValue > _mainGunRng) _mainGunRng = tmpFloatValue;
            }
            else if (gunInfo.gunType == (int)Wars_GunType.Torpedo || gunInfo.gunType == (int)Wars_GunType.SmallTorpedo || gunInfo.gunType == (int)Wars_GunType.MiddleTorpedo)
            {
                tmpIntValue = gunInfo.damage;
                if (tmpIntValue > _torpedoDmg) _torpedoDmg = tmpIntValue;

                tmpFloatValue = gunInfo.Range;
                if (tmpFloatValue > _torpedoRng) _torpedoRng = tmpFloatValue;
            }
            else if (gunInfo.gunType == (int)Wars_GunType.AntiSub)
            {
                tmpIntValue = gunInfo.damage;
                // Only damage is tracked for antisub weapons, because no antisub range is shown.
                if (tmpIntValue > _antisubDmg) _antisubDmg = tmpIntValue;
            }
        }

        int currentCamouflageID = playerShip.camouflage;

        float hpPercentPropertyValue = 0.0f;
        float moveSpeedPercentPropertyValue = 0.0f;
        float fieldOfViewPercentPropertyValue = 0.0f;
        float gunRangePercentPropertyValue = 0.0f;
        float torpedoRangePercentPropertyValue = 0.0f;
        // A negative camouflage id means none, and all five camouflage bonuses stay 0.
        if (currentCamouflageID >= 0)
        {
            List<WarsAppearanceCfg> list = null;
            // Lists the appearance configs for this ship class and uses the first one whose
            // AppearanceID matches; the break below stops the search there.
            list = Singleton<CfgMgr>.Instance.GetFromMultipleDic<WarsAppearanceCfg>(CfgType.WarsAppearance, playerShip.shipClass);

            if (list != null)
            {
                WarsAppearanceCfg cfg = null;
                List<int> typeList = null;
                List<int> valueList = null;
                int many = list.Count;
                for (int i = 0; i < many; i++)
                {
                    cfg = list[i];
                    if (cfg.AppearanceID == currentCamouflageID)
                    {
                        typeList = cfg.PropertyType;
                        valueList = cfg.PropertyValue;
                        int args = typeList.Count;
                        for (int j = 0; j < args; j++)
                        {
                            // Types and values are paired by index, and a type without a matching
                            // value is skipped.
                            if (valueList.Count > j)
                            {
                                switch (typeList[j])
                                {
                                    case (int)Enum_WarsProperty.Speed:
                                        // Config values are percents, so ×0.01 makes a fraction. A
                                        // later entry of the same type overwrites an earlier one.
                                        moveSpeedPercentPropertyValue = (valueList[j] * 0.01f);
                                        break;
                                    case (int)Enum_WarsProperty.Hp:
                                        hpPercentPropertyValue = (valueList[j] * 0.01f);
                                        break;
                                    case (int)Enum_WarsProperty.SightRange:
                                        fieldOfViewPercentPropertyValue = (valueList[j] * 0.01f);
                                        break;
                                    case (int)Enum_WarsProperty.AtkRange:
                                        gunRangePercentPropertyValue = (valueList[j] * 0.01f);
                                        break;
                                    case (int)Enum_WarsProperty.TorpedoRange:
                                        torpedoRangePercentPropertyValue = (valueList[j] * 0.01f);
                                        break;
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }
        // Damage takes only the part percent, and the int cast truncates the bonus. For example, 7
        // damage with a 15% bonus gives 7 + (int)1.05 = 8.
        _mainGunDmg += (int)(_mainGunDmg * (CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.DmgAtk) * 0.01f));
        // The part percent and camouflage fraction are summed and applied once, so they add rather
        // than compound. For example, range 10 with part 10 and camouflage 0.05 gives 10 + 10×0.15
        // = 11.5.
        _mainGunRng += _mainGunRng * ((CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.AtkRange) * 0.01f) + gunRangePercentPropertyValue);

        _torpedoDmg += (int)(_torpedoDmg * (CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.TorpedoAtk) * 0.01f));
        _torpedoRng += _torpedoRng * ((CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.TorpedoRange) * 0.01f) + torpedoRangePercentPropertyValue);

        _antisubDmg += (int)(_antisubDmg * (CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.SubAntiAtk) * 0.01f));

        // This is decided after the bonuses, but since bonuses only multiply the base, a ship with
        // no such weapon still ends at zero.
        bool hasTorpedo = _torpedoDmg > 0 ? true : false;
        bool hasAntisub = _antisubDmg > 0 ? true : false;
        if (hasTorpedo == true && hasAntisub == true)
        {
            _weaponInfoType = WeaponInfoType.Both;
        }
        else if (hasTorpedo == true)
        {
            _weaponInfoType = WeaponInfoType.Torpedo;
        }
        else if (hasAntisub == true)
        {
            _weaponInfoType = WeaponInfoType.Antisub;
        }
        else
        {
            _weaponInfoType = WeaponInfoType.None;
        }

        _buildDate = playerShip.buildDate;
        int serviceTime = playerShip.serviceTime;
        // serviceTime is in seconds. For example, 90061 gives 1 day (86400), leaving 3661 for 1
        // hour, leaving 61 for 1 minute.
        int serviceDay = serviceTime / (24 * 60 * 60);
        serviceTime = serviceTime % (24 * 60 * 60);
        int serviceHour = serviceTime / 60 / 60;
        serviceTime = serviceTime % (60 * 60);
        int serviceMinute = serviceTime / 60;
        // Under 60 seconds the minute count would be 0, so it is shown as 1 minute.
        if (playerShip.serviceTime < 60)
        {
            serviceMinute = 1;
        }
        // This concatenates number and unit pairs without separators, such as 1, the day unit, 1,
        // the hour unit, 1, the minute unit.
        _serviceTime = serviceDay + _dayTitle + serviceHour + _hrTitle + serviceMinute + _minTitle;
        _win = playerShip.win;
        _shipSunk = playerShip.shipSunk;
        _hp = shipInfo.maxHp;
        // Here 0.01 is a double, so the sum is computed in double before the int cast truncates
        // it.
        _hp += (int)(shipInfo.maxHp * (CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.Hp) * 0.01 + hpPercentPropertyValue));
        _displacement = Singleton<CommonFunc>.Instance.GetCurrentShipDis();
        // With f = fullLoadSpeed, speed = maxSpeed×(1−f) + (1 −
        // (dis−minDisplace)/(maxDisplace−minDisplace))×maxSpeed×f, so speed falls linearly from
        // maxSpeed at minimum displacement to maxSpeed×(1−f) at maximum. For example, maxSpeed 30,
        // f 0.2, displacement 1500 in 1000 to 2000 gives 24 + 0.5×6 = 27.
        _moveSpeed = shipInfo.maxSpeed * (1.0f - shipInfo.shipData[0].fullLoadSpeed) + (1.0f - (float)(Singleton<CommonFunc>.Instance.GetCurrentShipDis() - shipInfo.shipData[0].minDisplace) / (float)(shipInfo.shipData[0].maxDisplace - shipInfo.shipData[0].minDisplace)) * shipInfo.maxSpeed * (shipInfo.shipData[0].fullLoadSpeed);
        _moveSpeed += _moveSpeed * ((float)(CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.Speed) * 0.01f) + moveSpeedPercentPropertyValue);
        _fieldOfView = shipInfo.sightRange;
        _fieldOfView += shipInfo.sightRange * ((float)(CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.SightRange) * 0.01f) + fieldOfViewPercentPropertyValue);
        // The turn angle is truncated to int before and after the part bonus, and camouflage has
        // no effect on turn speed.
        _turnSpeed = (int)shipInfo.shipData[0].maxturnAngle;
        _turnSpeed += (int)(shipInfo.shipData[0].maxturnAngle * ((float)(CommonFunc.GetShipPropertyValue(partPropertyDic, (int)Enum_WarsProperty.TurnSpeed) * 0.01f)));
        _scoreRank = shipInfo.score;
    }

    /// <summary>
    /// _weaponInfoType is not reset here; _checkAllProperty always reassigns it once shipInfo is
    /// non-null.
    /// </summary>
    private void _clearOldValue()
    {
        _buildDate = string.Empty;
        _serviceTime = string.Empty;
        _win = 0;
        _shipSunk = 0;
        _hp = 0;
        _displacement = 0;
        _moveSpeed = 0.0f;
        _mainGunDmg = 0;
        _mainGunRng = 0.0f;
        _fieldOfView = 0.0f;
        _turnSpeed = 0;
        _scoreRank = 0;
        _torpedoDmg = 0;
        _torpedoRng = 0.0f;
        _antisubDmg = 0;
    }

    /// <summary>
    /// Awake sets titles for the fixed rows 0 to 11 once; titles for rows 12 to 14 depend on the
    /// weapon type and are set on each refresh. A missing string id makes TryGetValue set s to
    /// null, so that label becomes null rather than keeping the previous string.
    /// </summary>
    void Awake()
    {
        string s;
        WarsPropertyCfg cfg = null;
        Wars_Values.stringsDic.TryGetValue(SellText, out s);
        ShipBtnText.text = s;
        Wars_Values.stringsDic.TryGetValue(GetTimeTitle, out s);
        InfoTitleText[0].text = s;
        Wars_Values.stringsDic.TryGetValue(GameTimeTitle, out s);
        InfoTitleText[1].text = s;
        Wars_Values.stringsDic.TryGetValue(WinTitle, out s);
        InfoTitleText[2].text = s;
        Wars_Values.stringsDic.TryGetValue(SunkTitle, out s);
        InfoTitleText[3].text = s;

        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.Hp);
        InfoTitleText[4].text = cfg.PropertyName;
        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.Weight);
        InfoTitleText[5].text = cfg.PropertyName;
        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.Speed);
        InfoTitleText[6].text = cfg.PropertyName;
        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.DmgAtk);
        InfoTitleText[7].text = cfg.PropertyName;
        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.AtkRange);
        InfoTitleText[8].text = cfg.PropertyName;
        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.SightRange);
        InfoTitleText[9].text = cfg.PropertyName;
        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.TurnSpeed);
        InfoTitleText[10].text = cfg.PropertyName;
        cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsPropertyCfg>(CfgType.WarsProperty, (int)Enum_WarsProperty.ValueGrade);
        InfoTitleText[11].text = cfg.PropertyName;

        Wars_Values.stringsDic.TryGetValue(DayMsg, out s);
        _dayTitle = s;
        Wars_Values.stringsDic.TryGetValue(HrMsg, out s);
        _hrTitle = s;
        Wars_Values.stringsDic.TryGetValue(MinMsg, out s);
        _minTitle = s;
        Wars_Values.stringsDic.TryGetValue(TonMsg, out s);
        _tonTitle = s;
        Wars_Values.stringsDic.TryGetValue(ThousandMeterMsg, out s);
        _thousandMeterTitle = s;
        Wars_Values.stringsDic.TryGetValue(DegreeMsg, out s);
        _degreeTitle = s;

        // The button and the network listeners live for the whole lifetime of the object, not only
        // while it is visible.
        _addDelegate();
        _addNetworkEvent();
    }

    void Update()
    {

    }

    void OnDestroy()
    {
        // This undoes the registrations made in Awake, so no sell reply reaches a destroyed panel.
        _removeNetworkEvent();
        _removeDelegate();
    }

    /// <summary>
    /// Chosen in _checkAllProperty; each value selects which weapon rows UpdateShipInfo shows and
    /// which content height it uses.
    /// </summary>
    private enum WeaponInfoType
    {
        None = 0,
        Torpedo = 1,
        Antisub = 2,
        Both = 3
    }
}
