/*
 * Parses one row of split text into a gun cost entry. It reads five integer columns in a fixed
 * order: ID, GunType, Cost, Sell and CostPerBind. It logs path when the row's column count
 * differs.
 */
using System;

using UnityEngine;

public class GunCostCfg : NorneDor.BaseCfg
{
    public int GunType;    //炮种类
    public int Cost;   //cost
    public int Sell;   //重置响应
    public int CostPerBind;   
    public override void string2Item<T>(string path, T item, string[] str)
    {
        if ((item is GunCostCfg) == false)
        {
            Debug.LogError("错误:传的参数类型不是GunCostCfg");
        }
        GunCostCfg tmp = item as GunCostCfg;
        int index = 0;
        tmp.ID = Convert.ToInt32(str[index++]);
        tmp.GunType = Convert.ToInt32(str[index++]);
        tmp.Cost = Convert.ToInt32(str[index++]);
        tmp.Sell = Convert.ToInt32(str[index++]);
        tmp.CostPerBind = Convert.ToInt32(str[index++]);

        // index ends at 5 after the reads, so any extra column is reported here. A row with fewer
        // than five columns throws on the array read before this check.
        if (str.Length != index)
        {
            Debug.LogError(path + "行列结构出错");
        }
    }
}
