/*
 * Holds static state for a battle scene: the player and observer ship values, a static instance,
 * and a shared table of 10000 random floats filled from config in Awake. RequestPlayerFireGun
 * forwards fire requests through the instance to virtual handlers that subclasses override.
 * OnDestroy clears the instance and ship references, but the table persists and is reused by later
 * scenes.
 */
using UnityEngine;
using System.Collections.Generic;
using NorneDor;

public class NFLSceneManager : MonoBehaviour
{
    public static Wars_ShipLocalValue player;
    public static Wars_ShipLocalValue observer;

    protected static float[] _randomTable;

	public static NFLSceneManager _instance;

    public static bool singleScene = false;

	public void Awake()
	{
		_instance = this;

        Dictionary < int, WarsRandomTableCfg > dic = Singleton<CfgMgr>.Instance.GetUniqueDic<WarsRandomTableCfg>(CfgType.WarsRandomTable);

        if (_randomTable == null || _randomTable.Length != 10000)
        {
            _randomTable = new float[10000];
            for (int i = 0; i < _randomTable.Length; ++i)
            {
                // Table slots with no config entry stay 0.
                if (dic.ContainsKey(i))
                {
                    _randomTable[i] = dic[i].RandomValue;
                }
            }
        }
	}

	public static float GetRandomTable(ref int index)
	{
        if(_randomTable == null)
            return Random.value;
		// Advances the caller's cursor by one and wraps it; for example, index 10003 reads slot 3.
		return _randomTable[index++ % _randomTable.Length];
	}


	public void OnDestroy()
	{
		player = null;
		observer = null;
		_instance = null;
	}

	public static void RequestPlayerFireGun(int gunSetID, int barrelID, Vector3 pos, Vector3 dir, int shooterSeatID) {

        if (NFLSceneManager._instance == null) 
        {
			return;
		}
		NFLSceneManager._instance.PlayerFireGun(gunSetID, barrelID, pos, dir, shooterSeatID);
	}
	
	public virtual void RequestConfirmHit(int shooterSeatID, int targetSeatID, int hitPart, int hitID){
	}
	
	public virtual void PlayerFireGun(int gunSetID, int barrelID, Vector3 pos, Vector3 dir, int shooterSeatID){
	}
}
