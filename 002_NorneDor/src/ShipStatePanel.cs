/*
 * Displays the selected dock ship's stats, the player's gold and silver balances and the ship's
 * officers, and wires a return button that shows the main menu. Each time the panel becomes
 * visible, it reads the ship at GetDockSelected from the player data and refills every text, so
 * the values reflect the data at that moment. Officer items are rebuilt from scratch on each show:
 * the container's children are destroyed and the seaman prefab loaded in Awake is instantiated
 * again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShipStatePanel : BaseUIClass {

    //返回按钮
    public GameObject m_ReturnObj;

    //金钱币value
    public Text m_GoldValue;
    //银钱币value
    public Text m_SilverValue;

    //船名称
    public Text m_ShipName;
    //属性值数组
    public Text[] m_PropertyValueList;

    //变卖船只按钮
    public GameObject m_SellBtn;

    //船只体重
    public Text m_WeightText;
    //航速
    public Text m_SpeedText;
    //胜利场次
    public Text m_WinAmountText;
    //击沉船只数量
    public Text m_KillShipsCountText;
    //被杀船只分数
    public Text m_BeKilledScoreText;
    //总战斗时间
    public Text m_GameTimeText;
    //造船时间
    public Text m_CreatTimeTestText;

    //水手文字对象
    public GameObject m_SeamansText;
    //物品父类
    public Transform m_ItemParentTrans;
    //水手预设
    GameObject m_SeamanItemPrefab;
	// Use this for initialization

	void Awake () {
        // Loaded once and instantiated by ShowSeamans for every officer entry; Resources.Load
        // returns null if the path is missing.
        m_SeamanItemPrefab = Resources.Load("Prefabs/UI/SeamanItem") as GameObject;

        AddDelegate();
	}

    void AddDelegate()
    {
        UGUIListener.Get(m_ReturnObj).onClick = OnClickReturnBtn;
        UGUIListener.Get(m_SellBtn).onClick = OnClickSellBtn;
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(m_ReturnObj).onClick = null;
        UGUIListener.Get(m_SellBtn).onClick = null;
    }

    void OnDestroy()
    {
        RemoveDelegate();
    }

    public override void SetVisible(bool isVisible)
    {
        // Showing the panel rebuilds its contents from current data; hiding it only deactivates
        // the object.
        if (isVisible)
        {
            gameObject.SetActive(true);

            Init();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void Init()
    {
        PlayerData data = Wars_Values.p_data;

        // The index comes from GetDockSelected, so that value must be a valid index into p_ships.
        PlayerData.PLAYERSHIP info = data.p_ships[data.GetDockSelected()];

        InitShow(info);
    }

    void InitShow(PlayerData.PLAYERSHIP info) 
    {
        m_GoldValue.text = Wars_Values.p_data.p_moneyG.ToString();
        m_SilverValue.text = Wars_Values.p_data.p_moneyN.ToString();
        // Displacement and maximum speed come from CommonFunc's current ship rather than from the
        // fields of info.
        m_WeightText.text = Singleton<CommonFunc>.Instance.GetCurrentShipDis().ToString();
        m_SpeedText.text = CountShipMaxSpeed(Wars_Values.ShipInfo(info.shipClass), Singleton<CommonFunc>.Instance.GetCurShipLocalValue()).ToString("F2");
        m_WinAmountText.text = info.win.ToString();
        m_KillShipsCountText.text = info.shipSunk.ToString();
        m_BeKilledScoreText.text = Wars_Values.ShipInfo(info.shipClass).score.ToString();

        // Service time in seconds is split into hours and minutes, with minutes rounded up. For
        // example, 3725 s gives hour 1 and 125 / 60 ≈ 2.08, ceiled to 3, so the text is 1, string
        // 810, 3, string 811. Hours are omitted when zero.
        int time = (int)info.serviceTime;
        int hour = time / 3600;
        int minute = Mathf.CeilToInt((float)(time % 3600 / 60f));
        string timeStr = string.Empty;
        if (hour > 0)
        {
            timeStr += hour.ToString() + Wars_Values.stringsDic[810];
        }
        if (minute >= 0)
        {
            timeStr += minute.ToString() + Wars_Values.stringsDic[811];
        }
        m_GameTimeText.text = timeStr;
        m_CreatTimeTestText.text = info.buildDate.ToString();

        m_ShipName.text = info.shipName;
        m_PropertyValueList[0].text = "xxx";    //护甲
        m_PropertyValueList[1].text = "xxx";    //火炮射程
        m_PropertyValueList[2].text = "xxx";    //火炮射速
        m_PropertyValueList[3].text = "xxx";    //火炮威力
        m_PropertyValueList[4].text = CountShipMaxSpeed(Wars_Values.ShipInfo(info.shipClass), Singleton<CommonFunc>.Instance.GetCurShipLocalValue()).ToString("F2");    //航速（最大）
        m_PropertyValueList[5].text = Singleton<CommonFunc>.Instance.GetCurrentShipDis().ToString();    //甲板排水量
        m_PropertyValueList[6].text = "xxx";    //船只成长
        m_PropertyValueList[7].text = "xxx";    //主炮射击角度
        m_PropertyValueList[8].text = "xxx";    //鱼雷射程
        m_PropertyValueList[9].text = "xxx";    //难免士气强度
        m_PropertyValueList[10].text = info.win.ToString();    //战斗胜利场次
        m_PropertyValueList[11].text = info.shipSunk.ToString();    //击沉船只数量
        m_PropertyValueList[12].text = Wars_Values.ShipInfo(info.shipClass).score.ToString();    //船只被击沉得分
        m_PropertyValueList[13].text = timeStr;    //战斗时间
        m_PropertyValueList[14].text = info.buildDate.ToString();    //建造时间

        NorneDor.WarsOfficerInfo[] ships = info.officers;
        //显示水手
        ShowSeamans(ships);
        // The officers label is hidden when the ship has no officer entries.
        if (ships.Length <= 0)
        {
            m_SeamansText.SetActive(false);
        }
    }

    void OnClickReturnBtn(GameObject obj) 
    {
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
    }

    void OnClickSellBtn(GameObject obj) 
    {
        Debug.LogError("OnClickSellBtn");
    }

    #region 水手处理

    void ShowSeamans(NorneDor.WarsOfficerInfo[] infoList) 
    {
        int childCount = m_ItemParentTrans.childCount;
        // Destroys from the last child backwards because DestroyImmediate removes each child at
        // once, which would shift the indices in a forward loop.
        for (int i = childCount - 1; i >= 0; i--)
        {
            UnityEngine.Object.DestroyImmediate(m_ItemParentTrans.GetChild(i).gameObject);
        }
        for (int i = 0; i < infoList.Length; i++)
        {
            GameObject newSeaman = GameObject.Instantiate(m_SeamanItemPrefab) as GameObject;
            // SetParent keeps the world transform by default, so local scale and rotation are
            // reset to identity afterwards.
            newSeaman.transform.SetParent(m_ItemParentTrans);
            newSeaman.transform.localScale = Vector3.one;
            newSeaman.transform.localEulerAngles = Vector3.zero;
            // Entries with ID 0 or less still get an item, left without data, so the item count
            // always matches the array length.
            if (infoList[i].ID > 0)
            {
                newSeaman.GetComponent<SeamanItem>().Show(infoList[i]);
            }
        }
    }
    #endregion

    #region 数据计算

    /// <summary>
    /// 计算最大航速 
    /// </summary>
    /// <returns></returns>
    float CountShipMaxSpeed(Wars_ObjectData shipData, Wars_ShipLocalValue shipValue) 
    {
        // Maximum speed times (1 − fullLoadSpeed), plus one minus the current displacement's
        // fraction of the min–max range, using only the first shipData entry. For example,
        // maxSpeed 30, fullLoadSpeed 0.2 and displacement 1500 in a 1000–2000 range give 24 + 0.5
        // = 24.5.
        float speed = shipData.maxSpeed * (1 - shipData.shipData[0].fullLoadSpeed) + (1 - (float)(Singleton<CommonFunc>.Instance.GetCurrentShipDis() - shipData.shipData[0].minDisplace) / (float)(shipData.shipData[0].maxDisplace - shipData.shipData[0].minDisplace));
        return speed;
    }

    #endregion
}
