/*
 * Parses one split text row into a ship cost entry. It reads nine integer columns in a fixed
 * order: ID, the normal and gold unlock costs, cost, sell value, and the deck and belt armor costs
 * and sell values. It logs path when the row holds a different number of columns.
 */
using System;

using UnityEngine;

public class ShipCostCfg : NorneDor.BaseCfg
{
    public int UnLockNormal;   //解锁所需costNor
    public int UnLockGold;   //解锁所需gold
    public int CostNormal;    //所需cost
    public int Sell;    //重置所需
    public int ArmorCostDeck; //装甲cost
    public int ArmorCostBelt;
    public int ArmorSellDeck;
    public int ArmorSellBelt;
    public override void string2Item<T>(string path, T item, string[] str)
    {
        if ((item is ShipCostCfg) == false)
        {
            Debug.LogError("错误:传的参数类型不是ShipCostCfg");
        }
        ShipCostCfg tmp = item as ShipCostCfg;
        // index moves one column per read, so it must reach nine and match str.Length for the row
        // to pass the check below. A shorter row throws on the array read first.
        int index = 0;
        tmp.ID = Convert.ToInt32(str[index++]);
        tmp.UnLockNormal = Convert.ToInt32(str[index++]);
        tmp.UnLockGold = Convert.ToInt32(str[index++]);
        tmp.CostNormal = Convert.ToInt32(str[index++]);
        tmp.Sell = Convert.ToInt32(str[index++]);
        tmp.ArmorCostDeck = Convert.ToInt32(str[index++]);
        tmp.ArmorCostBelt = Convert.ToInt32(str[index++]);
        tmp.ArmorSellDeck = Convert.ToInt32(str[index++]);
        tmp.ArmorSellBelt = Convert.ToInt32(str[index++]);

        if (str.Length != index)
        {
            Debug.LogError(path + "行列结构出错");
        }
    }
}
