/*
 * Builds the ship and gun lookup tables in a Wars_ResourcePath from the ship and gun objects
 * assigned in the inspector. Setting loadData in the inspector triggers OnValidate once: the flag
 * clears itself, and each non-null object's GameObject name is stored at its own array index. That
 * index is also written back into the object as objectNum or gunID. The stored names are the ones
 * Wars_ResourcePath later passes to Resources.Load.
 */
using UnityEngine;

public class GameResourcesCollector : MonoBehaviour
{
	[Header("武器配置表路径", order = 1)]
	public string WeaponExcel = string.Empty;
	[Header("武器塗裝表路径", order = 2)]
	public string GunCamoExcel = string.Empty;
    [Header("船只配置表路径", order = 3)]
    public string ShipExcel = string.Empty;
	[Header("船上炮座配置表路径", order = 4)]
	public string GunSetExcel = string.Empty;
	
	
	public bool SetGunIDs;
    public bool ResetGunsData;
    public bool CheckGunsData;
    public bool loadData;
	public string SaveString = string.Empty;
	
    public Wars_ObjectData[] ShipInfo;
    public Wars_GlobalGunData[] GunInfo;
    public Wars_ResourcePath pathUse;

    void OnValidate()
    {
        // The early return and reset make this a one-shot action: OnValidate runs on every
        // inspector edit, but rebuilding happens only after loadData is ticked, and pathUse must
        // already be assigned.
        if (!loadData) return;
        loadData = false;
        SaveString = string.Empty;
        if (ShipInfo != null)
        {
            pathUse.shipData = new string[ShipInfo.Length];
            for (int i = 0; i < ShipInfo.Length; i++)
            {
                // Null slots keep their index as an empty name, so ShipInfo[3] still maps to
                // shipData[3] and to objectNum 3.
                if (ShipInfo[i] != null)
                {
                    pathUse.shipData[i] = ShipInfo[i].gameObject.name;
                    ShipInfo[i].objectNum = i;
                }
                else
                {
                    pathUse.shipData[i] = string.Empty;
                }
            }
        }
        if (GunInfo != null)
        {
            pathUse.gunData = new string[GunInfo.Length];
            for (int i = 0; i < GunInfo.Length; i++)
            {
                if (GunInfo[i] != null)
                {
                    pathUse.gunData[i] = GunInfo[i].gameObject.name;
                    GunInfo[i].gunID = i;
                }
                else
                {
                    pathUse.gunData[i] = string.Empty;
                }
            }
        }
    }

    public bool exportShipInfo;
}
