/*
 * Plain data record of a store entry's ids, nation, amount and normal and VIP costs.
 */
using NorneDor;

public class Store
{
    public int Type;
    public bool NeedFlag;
    public int ID;
    public int ItemID;
    public int IconID;
    public int Nation;
    public int DescriptionID;
    public int Amount;
    public int CostN;
    public int CostG;
    public int VIPCostN;
    public int VIPCostG;
}
