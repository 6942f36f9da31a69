using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tech tree: one entry per ship class (Wars_Values.ShipInfo) with its name and a lock mark
/// while the class is not unlocked (PlayerData.UnLockTechDic). Choosing an entry opens
/// ShipUnlockPanel for that class; its return button comes back here. Each entry is a copy of
/// ShipItemPrototype with the children "Name" (Text) and "Lock".
/// </summary>
public class TechTreePanel : BaseUIClass
{
    public GameObject ReturnBtn;
    public GameObject ShipItemPrototype;

    private List<GameObject> _shipItemList = new List<GameObject>();

    void Awake()
    {
        ShipItemPrototype.SetActive(false);
        UGUIListener.Get(ReturnBtn).onClick = OnClickReturnBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(ReturnBtn).onClick = null;
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            InitShow();
        }
    }

    /// <summary>
    /// Shows the tree again when ShipUnlockPanel returns to it.
    /// </summary>
    public void ShowFromUnlockPanel()
    {
        SetVisible(true);
    }

    /// <summary>
    /// The entry of the second cruiser (light or heavy) in the tree's order, or null when there is
    /// none.
    /// </summary>
    public GameObject GetSecondCruiserObj()
    {
        BuildShipItems();
        int cruiserCount = 0;
        for (int i = 0; i < _shipItemList.Count; i++)
        {
            HULLClASSIFICATION type = Wars_Values.ShipInfo(UIContext.Get<int>(_shipItemList[i])).type;
            if (type == HULLClASSIFICATION.CL || type == HULLClASSIFICATION.CA)
            {
                cruiserCount++;
                if (cruiserCount == 2)
                {
                    return _shipItemList[i];
                }
            }
        }
        return null;
    }

    void InitShow()
    {
        BuildShipItems();
        for (int i = 0; i < _shipItemList.Count; i++)
        {
            int shipClass = UIContext.Get<int>(_shipItemList[i]);
            _shipItemList[i].transform.Find("Lock").gameObject.SetActive(!Wars_Values.p_data.UnLockTechDic.ContainsKey(shipClass));
        }
    }

    /// <summary>
    /// The entries are made once, in ship class order; classes without data are left out.
    /// </summary>
    void BuildShipItems()
    {
        if (_shipItemList.Count > 0)
        {
            return;
        }
        for (int shipClass = 0; shipClass < Wars_Values.CheckShipInfoLength(); shipClass++)
        {
            if (Wars_Values.ShipInfo(shipClass) == null)
            {
                continue;
            }
            GameObject item = Instantiate(ShipItemPrototype) as GameObject;
            item.transform.SetParent(ShipItemPrototype.transform.parent);
            item.transform.localScale = ShipItemPrototype.transform.localScale;
            item.SetActive(true);

            string shipName;
            Wars_Values.typesShipNameDic.TryGetValue(shipClass, out shipName);
            item.transform.Find("Name").GetComponent<Text>().text = shipName;

            UIContext.Attach(item, shipClass);
            UGUIListener.Get(item).onClick = OnClickShipItem;
            _shipItemList.Add(item);
        }
    }

    void OnClickShipItem(GameObject obj)
    {
        int shipClass = UIContext.Get<int>(obj);
        SetVisible(false);
        ShipUnlockPanel unlockPanel = UIManager.ins.GetCompByName<ShipUnlockPanel>("ShipUnlockPanel");
        unlockPanel.SetData(shipClass);
        unlockPanel.SetVisible(true);
    }

    void OnClickReturnBtn(GameObject obj)
    {
        SetVisible(false);
    }
}
