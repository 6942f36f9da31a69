/*
 * Holds the game's global static state: settings, resource handles, per-session data objects, text
 * tables, and ship and gun data that are loaded on demand. ShipInfo and GunInfo load their whole
 * list on first use. They read asset names from dataPath and fetch each asset through ab_handler,
 * so both must be assigned before the first lookup; the coroutine loaders can fill the same caches
 * ahead of time. Slot i of each cache comes from entry i of dataPath.shipData or dataPath.gunData.
 * ClearPersonalData resets the session objects in place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Wars_Values
{
	/// <summary>
	/// Index of a bullet type in a gun's per-type lists (e.g. defaultBulletCount).
	/// </summary>
	public enum BulletIndex
	{
		A = 0,
		B = 1,
	}

	public static ZenUserInfo playerSDKInfo = null;

	public static int platform = 1;
	public static int version = 0; //0 基础版; 
	public static int gameMode = 0; //0正常模式;1专业模式

	public static int FleetWarsVer = 1;

	/// <summary>
	/// Resolved once, when the class is first touched. Unity's NameToLayer returns -1 if no layer
	/// is named ShipClick.
	/// </summary>
	public static int tabLayer = LayerMask.NameToLayer("ShipClick");

	public static float DistanceRate = 50.0f; //射击距离衰减

	public static Dictionary<int, Material> DefaultCoating = new Dictionary<int, Material>();
	public static Dictionary<int, Material> DefaultCoatingFSC = new Dictionary<int, Material>();
	public static Dictionary<int, Material> DefaultCoatingDetail = new Dictionary<int, Material>();
	public static Dictionary<int, Dictionary<int, Material>> DefaultGunCoating = new Dictionary<int, Dictionary<int, Material>>();
	public static Dictionary<int, Material> DefaultFlag = new Dictionary<int, Material>();

	public static ShipOperateType defaultShipOperateType = ShipOperateType.Button;

	// resource version
	public static string resourceVer = string.Empty;

	#region resource references
	public static Wars_ResourcePath _path = null;

	private static AssetBundleHandler _ab = null;
	/// <summary>
	/// Plain accessor over _ab. Every loader below dereferences it without a null check, so it must
	/// be set before ShipInfo, GunInfo, LoadObject or any Load method runs.
	/// </summary>
	public static AssetBundleHandler ab_handler
	{
		set { _ab = value; }
		get { return _ab; }
	}

	public static Wars_MissionData _md = null;

	/// <summary>
	/// Get the game mode string in GenerCombat scene.
	/// </summary>
	/// <returns>The game mode string.</returns>
	public static string GetGameModeString()
	{
		// Returns a path prefix for the current mode: gameMode 1 gives "Expert/", while 0 and any
		// other value give an empty string. Callers can therefore prepend the result
		// unconditionally.
		if (Wars_Values.gameMode == 0) return string.Empty;

		else if (Wars_Values.gameMode == 1) return "Expert/";

		else return string.Empty;
	}
	#endregion

	#region game data
	/// <summary>
	/// These session objects are created once at type initialization and are never replaced here.
	/// ClearPersonalData resets them in place, so references cached elsewhere stay valid.
	/// </summary>
	public static PlayerData p_data = new PlayerData();
	public static Wars_ResourcePath dataPath;
	public static Wars_MissionData missionData;

	// store data for combat
	public static CombatInfo CombatData = new CombatInfo();

	// store player's preference data
	public static PlayerConfig ConfigData = new PlayerConfig();
	public static SquadInfo SquadSata = new SquadInfo();
	public static FleetInfo FleetData = new FleetInfo();

	public static ShipTest TestData = new ShipTest();
	#endregion

	#region Wars text data
	public static Dictionary<int, string> stringsDic = new Dictionary<int, string>();
	public static Dictionary<int, string> typesShipNameDic = new Dictionary<int, string>();
	public static Dictionary<int, string> typesShipPathDic = new Dictionary<int, string>();
	public static Dictionary<int, string> typesShipDescDic = new Dictionary<int, string>();

	public static Dictionary<int, string> harbourNameDic = new Dictionary<int, string>();

	public static Dictionary<int, string> npcNameDic = new Dictionary<int, string>();
	public static Dictionary<int, string> shipNameDic = new Dictionary<int, string>();

	public static Dictionary<int, string> ClassShipNameDic = new Dictionary<int, string>();
	public static Dictionary<int, string> ClassShipDescDic = new Dictionary<int, string>();

	public static Dictionary<int, string> ClipNameDic = new Dictionary<int, string>();

	public static Dictionary<int, string> OfficerDialogDic = new Dictionary<int, string>();

	public static Dictionary<int, MsgClass.AchieveRow> AchieveDic = new Dictionary<int, MsgClass.AchieveRow>();

	/// <summary>
	/// Evaluated once at type initialization. It ends with a slash, so a file name such as
	/// BundleInfoName can be appended directly.
	/// </summary>
	public static string BundleLoadPath = Application.persistentDataPath + "/NFL/";
	public static string BundleInfoName = "BuildInfo.txt";
	public static string content = null;

	public static bool isFirsted = true;
	public static bool IsShowAutoAim = false;

	private static Wars_ObjectData[] m_TypesShipInfoList = null;
	private static Wars_GlobalGunData[] m_TypesGunInfoList = null;
	/// <summary>
	/// Extension method that snaps trans onto its parent's origin. Assigning Transform.parent keeps
	/// the world pose, so the three local resets that follow are what zero position and rotation
	/// and set unit scale relative to the parent. With a null parent, the current parent is kept
	/// and only the local values are reset.
	/// </summary>
	public static void ResetTransformation(this Transform trans, Transform parent)
	{
		if (parent != null) trans.parent = parent;

		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = new Vector3(1f, 1f, 1f);
	}

	private static bool m_IsGetConfigFromLocal = true;

	private static Wars_ResourcePath CheckDataPathLoaded()
	{
		if (_path == null)
		{
			_path = (ab_handler.LoadObject(LoadAssetType.logic, "DataPath", false) as GameObject).GetComponent<Wars_ResourcePath>();
		}
		return _path;
	}

	#region Interface

	/// <summary>
	/// Gets the Wars_ObjectData of the ship.
	/// </summary>
	/// <returns>The ship info.</returns>
	/// <param name="shipTypeIndex">ShipTypeIndex.</param>
	public static Wars_ObjectData ShipInfo( int shipTypeIndex )
	{
		if (m_TypesShipInfoList == null)
		{
			LoadTypesShipInfos();
		}
		
		// An out-of-range index logs an error and returns null. For example, with 5 entries, index
		// 5 logs "not between 0 to 4".
		if (shipTypeIndex < 0 || shipTypeIndex >= m_TypesShipInfoList.Length)
		{
			DebugHandler.LogError( "Error:shipTypeIndex is not between 0 to " + (m_TypesShipInfoList.Length - 1) );
			return null;
		}
		
		// An in-range slot can still be null when its asset failed to load. This is only logged,
		// and the null is returned to the caller.
		if (m_TypesShipInfoList[shipTypeIndex] == null)
		{
			DebugHandler.Log( "Error:ShipInfoList index=" + shipTypeIndex +  " data is null" );
		}
		
		return m_TypesShipInfoList[shipTypeIndex];
	}
	
	/// <summary>
	/// Checks the length of the ship info list.
	/// </summary>
	/// <returns>The ship info length.</returns>
	public static int CheckShipInfoLength()
	{
		if (m_TypesShipInfoList == null)
		{
			LoadTypesShipInfos();
		}
		
		return m_TypesShipInfoList.Length;
	}

	/// <summary>
	/// Loads the types ship infos.
	/// </summary>
	public static void LoadTypesShipInfos()
	{
		// The array is allocated only once. A repeat call reuses it and overwrites the slots whose
		// assets load, leaving the other slots as they were.
		if (m_TypesShipInfoList == null)
			m_TypesShipInfoList = new Wars_ObjectData[dataPath.shipData.Length];
		
		for (int i = 0; i < dataPath.shipData.Length; i++)
		{
			string temp = dataPath.shipData[i];
			GameObject obj = ab_handler.LoadObject( LoadAssetType.data, temp, false ) as GameObject;
			if ( obj == null )
				continue;
			
			Wars_ObjectData data = obj.GetComponent<Wars_ObjectData>();
			m_TypesShipInfoList[i] = data;
		}

		DebugHandler.Log("LoadTypesShipInfos Over!");
	}
	
	/// <summary>
	/// load the types ship infos coroutine
	/// </summary>
	/// <returns>The types ship infos. Coroutine</returns>
	public static IEnumerator LoadTypesShipInfos_Coroutine()
	{
		// Does the same work as LoadTypesShipInfos but yields after each entry, spreading the
		// loads over frames. The array exists from the first step, so a ShipInfo call made
		// meanwhile skips its own load and can get null for slots not yet loaded.
		if (m_TypesShipInfoList == null)
			m_TypesShipInfoList = new Wars_ObjectData[dataPath.shipData.Length];
		
		for (int i = 0; i < dataPath.shipData.Length; i++)
		{
			string shipTypeName = dataPath.shipData[i];
			GameObject tempObj = ab_handler.LoadObject( LoadAssetType.data, shipTypeName, false ) as GameObject;
			if ( tempObj != null )
			{
				Wars_ObjectData tempInfo = tempObj.GetComponent<Wars_ObjectData>();
				m_TypesShipInfoList[i] = tempInfo;
			}
			
			yield return null;
		}
		
		DebugHandler.Log("LoadTypesShipInfos Over!");
	}

	/// <summary>
	/// Gets the Wars_GlobalGunData by index.
	/// </summary>
	/// <returns>The gun info.</returns>
	/// <param name="gunTypeIndex">GunTypeIndex.</param>
	public static Wars_GlobalGunData GunInfo( int gunTypeIndex )
	{
		// Follows the same on-demand loading and range rules as ShipInfo, applied to the gun list.
		if (m_TypesGunInfoList == null)
		{
			LoadTypesGunInfos();
		}
		
		if (gunTypeIndex < 0 || gunTypeIndex >= m_TypesGunInfoList.Length)
		{
			DebugHandler.LogError( "Error:gunTypeIndex is not between 0 to " + (m_TypesGunInfoList.Length - 1) );
			return null;
		}
		
		if (m_TypesGunInfoList[gunTypeIndex] == null)
		{
			DebugHandler.Log( "Error:GunInfoList index=" + gunTypeIndex +  " data is null" );
		}
		
		return m_TypesGunInfoList[gunTypeIndex];
	}
	
	/// <summary>
	/// Checks the length of the gun info list.
	/// </summary>
	/// <returns>The gun info length.</returns>
	public static int CheckGunInfoLength()
	{
		if (m_TypesGunInfoList == null)
		{
			LoadTypesGunInfos();
		}
		
		return m_TypesGunInfoList.Length;
	}

	/// <summary>
	/// Loads the types gun infos.
	/// </summary>
	public static void LoadTypesGunInfos()
	{
		// Display names come from the WarsGunName config, keyed by the same index i as
		// dataPath.gunData.
		Dictionary<int, NorneDor.WarsGunNameCfg> gunCfgDic = Singleton<NorneDor.CfgMgr>.Instance.GetUniqueDic<NorneDor.WarsGunNameCfg>(NorneDor.CfgType.WarsGunName);

		// Unlike the ship loader, this always allocates a fresh array, so every call rebuilds the
		// whole gun list and drops the earlier entries.
		m_TypesGunInfoList = new Wars_GlobalGunData[dataPath.gunData.Length];
		for (int i = 0; i < dataPath.gunData.Length; i++)
		{
			// A null or empty name leaves slot i null.
			if (dataPath.gunData[i] != null && dataPath.gunData[i] != string.Empty && dataPath.gunData[i] != string.Empty)
			{
				GameObject obj = ab_handler.LoadObject( LoadAssetType.data, dataPath.gunData[i], false ) as GameObject;

				if (obj != null)
				{
					Wars_GlobalGunData data = obj.GetComponent<Wars_GlobalGunData>();
					m_TypesGunInfoList[i] = data;
					// The name and description are written onto the component of the loaded asset.
					// If there is no config row for index i, fixed fallback text is used instead.
					if (gunCfgDic.ContainsKey(i))
					{
						m_TypesGunInfoList[i].gunName = gunCfgDic[i].Name;
						m_TypesGunInfoList[i].gunDesc = gunCfgDic[i].Desc;
					}
					else
					{
						m_TypesGunInfoList[i].gunName = "Loading Gun Name Failed.";
						m_TypesGunInfoList[i].gunDesc = "Loading Gun Desc Failed.";
					}
				}
				else
				{
					m_TypesGunInfoList[i] = null;
				}
			}
		}
		
		DebugHandler.Log("LoadTypesGunInfos Over!");
	}
	
	/// <summary>
	/// load the types gun infos coroutine
	/// </summary>
	/// <returns>The types gun infos. Coroutine</returns>
	public static IEnumerator LoadTypesGunInfos_Coroutine()
	{
		// Does the entire load before its single yield at the end. The coroutine's first step
		// therefore takes as long as LoadTypesGunInfos.
		Dictionary<int, NorneDor.WarsGunNameCfg> gunCfgDic = Singleton<NorneDor.CfgMgr>.Instance.GetUniqueDic<NorneDor.WarsGunNameCfg>(NorneDor.CfgType.WarsGunName);
		
		m_TypesGunInfoList = new Wars_GlobalGunData[dataPath.gunData.Length];
		for (int i = 0; i < dataPath.gunData.Length; i++)
		{
			if (dataPath.gunData[i] != null && dataPath.gunData[i] != string.Empty && dataPath.gunData[i] != string.Empty)
			{
				GameObject tempObj = ab_handler.LoadObject( LoadAssetType.data, dataPath.gunData[i], false ) as GameObject;
				if (tempObj != null)
				{
					Wars_GlobalGunData tempInfo = tempObj.GetComponent<Wars_GlobalGunData>();
					m_TypesGunInfoList[i] = tempInfo;
					if (gunCfgDic.ContainsKey(i))
					{
						m_TypesGunInfoList[i].gunName = gunCfgDic[i].Name;
						m_TypesGunInfoList[i].gunDesc = gunCfgDic[i].Desc;
					}
					else
					{
						m_TypesGunInfoList[i].gunName = "Loading Gun Name Failed.";
						m_TypesGunInfoList[i].gunDesc = "Loading Gun Desc Failed.";
					}
				}
				else
				{
					m_TypesGunInfoList[i] = null;
				}
			}
		}
		
		DebugHandler.Log("LoadTypesGunInfos Over!");
		
		yield return null;
	}

	/// <summary>
	/// Thin pass-through to ab_handler.LoadObject, passing false as the third argument like every
	/// load call in this class.
	/// </summary>
	public static object LoadObject( LoadAssetType type, string name )
	{
		return ab_handler.LoadObject( type, name, false );
	}
	#endregion

	/// <summary>
	/// Resets the player, combat, squad, fleet and ship-test objects, and empties the battle result
	/// queue. ConfigData, the text dictionaries and the cached ship and gun lists are left as they
	/// are.
	/// </summary>
	public static void ClearPersonalData()
	{
		p_data.Clear();
		CombatData.Clear();
		SquadSata.Clear();
		FleetData.Clear();
		TestData.Clear();
		ReceiveDataHandler.battleResultQueue.Clear();
	}
	#endregion
}
