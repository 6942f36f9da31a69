/*
 * Runs the client side of a naval battle scene as a scene manager subclass that keeps one static
 * instance. On its first Update it builds the scene (sea, fog and ambient light, foam render
 * texture, battle rules), subscribes to server messages and tells the server the scene is ready.
 * Each ship then arrives as a battle-info message that creates the ship object, mounts its guns
 * and applies armor, position and displacement, then registers it in playerObj under its seat ID.
 * Later messages for hits, fire, sinking, respawn, debuffs, HP changes and collisions look ships
 * up in playerObj and update them. Update sends movement for owned ships every 0.2 seconds once
 * syncing is on and, in occupy battles, capture-point reports every 0.5 seconds; OnDestroy removes
 * the subscriptions and frees the foam texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Threading;

/// <summary>
/// 海战场景 GameObject CtrlName : SceneManager
/// </summary>
public class Wars_SceneManage : NFLSceneManager
{
    #region 战斗统计数据
    /// <summary>
    /// Message IDs handed to KillMessage: KillEnemyMsg when a ship of the other team sinks,
    /// BeKilledMsg when a ship of the player's team sinks, and HitMsg when the local player's ship
    /// scores a confirmed hit.
    /// </summary>
    public const Int32 KillEnemyMsg = 2161;
    public const Int32 BeKilledMsg = 2162;
    public const Int32 HitMsg = 2163;
    #endregion

    #region Unity3D Datas
    /// <summary>
    /// Capture-point marker; InitData moves it to the configured position and activates it, but
    /// only in OCCUPY battles and only when it is assigned.
    /// </summary>
    public GameObject m_OccupyPointObj;					///< 占领点对象
    /// <summary>
    /// 场景中的所有船
    /// </summary>
    public List<Wars_ShipLocalValue> m_AllShipsList = new List<Wars_ShipLocalValue>();
    /// <summary>
    /// Fade time used when the local player's ship is hit and FlashRedUI is shown by
    /// _receiveConfirmHit.
    /// </summary>
    public float FlashRedTime = 1f;						///< 红色闪烁UI的显示时长
    public float WaterDropTime = 2f;					///< 玻璃上的水滴UI的显示时长
    /// <summary>
    /// Only index 0 is used: ReceiveMusicSettingsChange plays or stops it.
    /// </summary>
    public AudioSource[] bgms; // 0 environment
    #endregion

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static ShipCollisionDetected reaches the scene
    /// through it and returns at once while it is null.
    /// </summary>
    public static Wars_SceneManage _ins = null;

    #region Datas
    /** Unity3D */
    #region Resource Datas (资源数据)
    public Wars_ObjectData[] shipData;						///< There are all ShipData objects(所有ShipObject数据)
    /// <summary>
    /// Every ship in the battle keyed by seat ID, filled by _receivePlayerBattleInfo.
    /// _receiveConfirmHit, _receiveWreck and _DoShipSunk index it directly, so the seat IDs they
    /// receive must already be registered; most other handlers check the key first and ignore
    /// unknown seats.
    /// </summary>
    public Dictionary<Int32, Wars_ShipLocalValue>
        playerObj;											///< list of battle Ship(战场上的战船的列表)
    /// <summary>
    /// gunData, bulletData and the three hit-particle arrays are allocated in InitData with the
    /// lengths of the matching arrays in Wars_Values.dataPath.
    /// </summary>
    public Wars_GlobalGunData[] gunData;					///< There are all GunData objects(所有GunData 数据)
    public Wars_BulletData[] bulletData;					///< There are all BulletData objects(所有BulletData 数据)
    public Wars_HitParticles[] bulletSpray;					///< 子弹命中水面的粒子效果
    public Wars_HitParticles[] bulletMetals;				///< 子弹命中船体的粒子效果
    public Wars_HitParticles[] bulletGround;				///< 子弹命中地表的粒子效果
    public List<String> loadedResource;						///< 以载入的资源的集合
    public List<Material> matUse;							///< 子弹在飞行的时候 用于替换掉它自身Material的可选集合

    public List<Int32> toObjNum;							///< 待载入的object的集合
    /// <summary>
    /// ReceivedGunData treats an index inside this list whose entry is not -1 as received.
    /// </summary>
    public List<Int32> toGunNum;							///< 待载入的GunData的集合
    public List<Int32> toBullet;							///< 待载入的BulletData的集合

    /// <summary>
    /// Armor updates that could not be applied yet; Update retries one entry per frame and removes
    /// an entry only once its ship is in playerObj.
    /// </summary>
    public List<ArmorBuffer> armBuffer;						///< 装甲数据消息的缓存集合
    public List<GunsBuffer> gunBuffer;							///< 炮数据消息的缓存集合
    private int gunBufferCount = 0;
    /// <summary>
    /// Round-robin cursor into armBuffer; Update moves it on after a failed entry and wraps it to 0
    /// when it reaches the list's count.
    /// </summary>
    private int armBufferCount = 0;
    /// <summary>
    /// Ship position and name updates waiting for their ship; handled by Update in the same
    /// one-per-frame round-robin as armBuffer, using shipBufferCount as its cursor.
    /// </summary>
    public List<ShipBuffer> shipBuffer;							///< 船数据消息的缓存集合
    private int shipBufferCount = 0;
    public List<BattleStatus> shipStatus;									///< 子弹命中结果的缓存集合
    private int shiStatusCount = 0;
    #endregion
    #region 场景数据路径(Scene Datas and Settings)
    /// <summary>
    /// Resource path tables copied from Wars_Values in InitData; only the array lengths are read in
    /// this class.
    /// </summary>
    private Wars_ResourcePath path;
    /// <summary>
    /// Also copied from Wars_Values in InitData; SynWithServer does nothing while it is unset, and
    /// its conditions and needSync tables drive scene setup and ship activation.
    /// </summary>
    private Wars_MissionData missionData;
    /// <summary>
    /// Shared foam material loaded in SetStageCondition and tinted with the condition's spray
    /// color.
    /// </summary>
    public Material sprayColor;
    /// <summary>
    /// CalculateDisplacement puts ships of playerTeam 0 in teamA and all others in teamB; each AI
    /// it creates is given the opposite list as its enemies.
    /// </summary>
    public List<Wars_ShipLocalValue> teamA;
    public List<Wars_ShipLocalValue> teamB;
    #endregion

    public GameObject FlashRedUI;						///< 红色闪烁UI对象
    public GameObject WaterDropUI;						///< 玻璃上的水滴UI对象
    /// <summary>
    /// Template for the magazine explosion; meParts starts with this instance and _DoShipSunk
    /// clones it when every pooled copy is busy.
    /// </summary>
    public ParticleSystem magazineExplosion;			///< 船的弹药殉爆时的粒子效果
    public ParticleSystem smoke;						///< The water explosion effect use by null projectile
    /// <summary>
    /// Pool of magazine-explosion particle systems reused across sinkings; a system that is not
    /// playing is reparented onto the sinking ship and played again.
    /// </summary>
    public List<ParticleSystem> meParts;				///< 弹药殉爆粒子对象集合
    #endregion

    #region Private Values（私有数据）
    /// <summary>
    /// Sea object instantiated for the current condition and handed to OceanControlSystem.
    /// </summary>
    private Transform sea;								///< 海面
    public Renderer seaRenderer;						///< 海面的渲染对象
    private Thread warsThread;							///< 线程对象
    #endregion

    #region 控制消息数据
    /// <summary>
    /// Countdown set by GivePlayerStatus; Update lowers it by frame time while sent is true, clamps
    /// it at 0 and then clears sent.
    /// </summary>
    private float timeCounter = 0;						///< 用于发包计时的计时器
    private Boolean sent = false;						///< 是否已经发送
    /// <summary>
    /// Read from the HitPointAssist preference; when true, ThreadUpdate also calls LandPoint on
    /// guns of the player's ship.
    /// </summary>
    private Boolean useLp;								///< LP
    #endregion

    #region SynWithServer Datas（同步游戏数据）
    /// <summary>
    /// Ships whose movement SynWithServer may send; entries that are not isOwner stay in the list
    /// but are skipped when sending.
    /// </summary>
    public List<Wars_ShipLocalValue> syncShips;			///< 需要被同步的ship的集合
    private Single syncTimer = 0;						///< 计时器
    /// <summary>
    /// Switched on once in _receivePlayerBattleInfo and never switched off here; it gates
    /// SynWithServer and decides whether ShipCollisionDetected includes ship speeds.
    /// </summary>
    public Boolean _needSync;							///< 是否需要同步位置信息
    #endregion

    #region 测试数据
    public GUIText tester;
    public GUIText accountText;
    /// <summary>
    /// Frame counters: frame counts Update calls and frameThread counts ThreadUpdate calls; once a
    /// second they are copied into fps and fpsThread and restarted.
    /// </summary>
    private Single fpsTimer = 0f;
    private Int32 fps = 0, frame = 0;
    private Int32 fpsThread = 0, frameThread = 0;
    #endregion

    #region 场景设置数据
    public Single waveHeight;							///< 海面上下浮动的系数
    public Camera foamCam;								///< 海浪动态贴图的相机
    /// <summary>
    /// Created in SetStageCondition as a 512x512 ARGB32 texture and destroyed before being replaced
    /// or in OnDestroy.
    /// </summary>
    public RenderTexture m_foamMap;						///< 海浪动态贴图
    public Transform[] TestWave;
    public Single speed = 0.8f;
    public Single waveScaleX = 30f;
    public Single waveScaleZ = 50f;
    public Single waveAmplitude = 0.75f;
    #endregion

    /// <summary>
    /// Scratch status whose hp _receiveOnShipCollided overwrites after each collision entry.
    /// </summary>
    private BattleStatus _tmpBattleStatus = new BattleStatus();
    /// <summary>
    /// Last server time a collision was reported for each seat pair; the key puts the lower seat
    /// first, so both call orders of the same pair share one entry.
    /// </summary>
    private Dictionary<string, double> ShipCollisionTime = new Dictionary<string, double>();	///< 船只碰撞的时间记录

    #region Implement Base Function

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Subscribed here and removed in OnDestroy, so music switches reach this scene only while
        // it exists.
        EventClass.OnMusicSwitchChange += ReceiveMusicSettingsChange;

        _ins = this;
        base.Awake();
    }

    /// <summary>
    /// Inits the data.
    /// </summary>
    void InitData()
    {
        // 事件绑定
        AddNetworkEvent();

        // Occupy state starts empty for this battle, which JudgeShipIsNeedSendOccupy reads as
        // permission to send capture reports.
        Wars_Values.p_data.occupyPvpInfo = null;
        matUse = new List<Material>(0);
        loadedResource = new List<String>(0);
        playerObj = new Dictionary<Int32, Wars_ShipLocalValue>();
        gunBuffer = new List<GunsBuffer>(0);
        shipStatus = new List<BattleStatus>(0);
        toObjNum = new List<Int32>(0);
        armBuffer = new List<ArmorBuffer>(0);

        // useLp is true only when HitPointAssist is stored as exactly 1; a missing key reads as 0
        // and leaves it false.
        if (PlayerPrefs.GetInt("HitPointAssist") == 1)
        {
            useLp = true;
        }
        else
        {
            useLp = false;
        }
        path = Wars_Values.dataPath;
        missionData = Wars_Values.missionData;

        // Base-class random table that GetRandomTable reads with each ship's RandomID when shots
        // are replayed.
        _randomTable = missionData.RandomTable;

        shipData = new Wars_ObjectData[path.shipData.Length];
        gunData = new Wars_GlobalGunData[path.gunData.Length];
        bulletData = new Wars_BulletData[path.bulletData.Length];
        bulletSpray = new Wars_HitParticles[path.sprayData.Length];
        bulletMetals = new Wars_HitParticles[path.hitMetalData.Length];
        bulletGround = new Wars_HitParticles[path.hitGroundData.Length];
        // Battle rules are applied before the sea and map are set up and before the ready request
        // goes out, so the static targeting and ship flags already hold this server's values when
        // ship messages arrive.
        LoadBattleSettings();
        // Non-mission battles take the map from the multi-PvP config keyed by BattleSceneID;
        // missions take it from the mission config keyed by MissionID and also create the two team
        // lists.
        if (Wars_Values.CombatData.battleType != (Int32)DataType.BattleType.MISSION) //非剧情模式 
        {
            NorneDor.WarsMultiPvpCfg multiPvpCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsMultiPvpCfg>(
                NorneDor.CfgType.WarsMultiPvp,Wars_Values.CombatData.BattleSceneID);
			SetStageCondition(Wars_Values.CombatData.Condition, multiPvpCfg.BattleMapUse);
        }
        else if (Wars_Values.CombatData.battleType == (Int32)DataType.BattleType.MISSION) // 剧情战斗
        {
            teamA = new List<Wars_ShipLocalValue>(0);
            teamB = new List<Wars_ShipLocalValue>(0);

            NorneDor.WarsMissionCfg missionCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsMissionCfg>(
                NorneDor.CfgType.WarsMission,Wars_Values.CombatData.MissionID);

            SetStageCondition(Wars_Values.CombatData.Condition, missionCfg.BattleMapUse);
        }
        LoadMusicSettings();
        meParts = new List<ParticleSystem>(0);
        meParts.Add(magazineExplosion);

        // Tells the server the scene is ready and registers the same request to be sent again
        // after the network signal recovers; OnDestroy removes that callback.
        _requestBattleReady();
        NetManager.AddSignalRecoverCallback(_requestBattleReady);

        // Only OCCUPY battles place the capture-point marker, at the WarsCapturePoint position for
        // this scene, with zero local rotation and unit scale.
        if (Wars_Values.CombatData.battleType == (Int32)DataType.BattleType.OCCUPY)
        {
            #region 占领点对象
            // The marker is read through the base class's _instance cast to this type.
            GameObject curOccupyPoint = ((Wars_SceneManage)NFLSceneManager._instance).m_OccupyPointObj;
            if (curOccupyPoint != null)
            {
                #region datas
                Vector3 pos = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsCapturePointCfg>(
                    NorneDor.CfgType.WarsCapturePoint, Wars_Values.CombatData.BattleSceneID).Position;
                #endregion
                curOccupyPoint.transform.position = pos;
                curOccupyPoint.transform.localEulerAngles = Vector3.zero;
                curOccupyPoint.transform.localScale = Vector3.one;
                curOccupyPoint.SetActive(true);
            }
            #endregion
        }
    }
    /// <summary>
    /// Loads the battle settings.
    /// </summary>
    void LoadBattleSettings()
    {
		// Scans every WarsBattle config and keeps the last entry whose ServerID and BattleType
		// match this server and battle; with no match the method returns and the static rule flags
		// keep whatever values they already had.
		Dictionary<int, NorneDor.WarsBattleCfg> wsDic = Singleton<NorneDor.CfgMgr>.Instance.GetUniqueDic<NorneDor.WarsBattleCfg>(NorneDor.CfgType.WarsBattle);		
		List<int> keys = new List<int>(wsDic.Keys);

        NorneDor.WarsBattleCfg bs = null;
        for (int i = 0; i < keys.Count; i++)
        {
        	if (wsDic[keys[i]].ServerID == Wars_Values.p_data.serverID 
                && wsDic[keys[i]].BattleType == Wars_Values.CombatData.battleType) 
            {
                bs = wsDic[keys[i]];
            }
        }
        keys.Clear();
        if (bs == null)
        {
            return;
        }

        Wars_Values.DistanceRate = bs.DisRate;
        TargetingSystem.USE_PREAIM = bs.UsePreAim;
        Wars_ShipManager.NOT_SLOW_DOWN_AT_LOW_HP = bs.NotSlowDown;
        TargetingSystem.FULL_SIGHT = bs.FullSight;
        TargetMarker.DISPLAY_HP_BAR = bs.DisplayHP;
        TargetingSystem.SelfLock = bs.SelfLock;
        Wars_ShipLocalValue.WEAPON_RELOAD_RATE = bs.WeaponReloadRate;
        // Any reload rate below -0.001 turns BUFF_SHIP_PERFORMANCE on; for example -0.2 enables
        // it, while 0 or 0.5 leave it off.
        Wars_ShipLocalValue.BUFF_SHIP_PERFORMANCE = bs.WeaponReloadRate < -0.001f ? true : false;

        // The auto-aim button and the IsShowAutoAim flag are set from the same config value.
        WeaponControl.ShowAutoAimBtn(bs.AutoAim);
        Wars_Values.IsShowAutoAim = bs.AutoAim;

        bs = null;
    }

    /// <summary>
    /// Value 1 starts the environment track at volume 0.3 and any other value stops it; nothing
    /// happens while bgms[0] or its clip is missing.
    /// </summary>
    void ReceiveMusicSettingsChange(int v)
    {
        if (bgms[0] == null || bgms[0].clip == null)
        {
            return;
        }
        if (v == 1)
        {
            bgms[0].Play();
            bgms[0].volume = 0.3f;
        }
        else
        {
            bgms[0].Stop();
        }
    }

    /// <summary>
    /// Applies the stored NFLMusic preference at startup; a missing key reads as 0 and stops the
    /// track.
    /// </summary>
    void LoadMusicSettings()
    {
        ReceiveMusicSettingsChange(PlayerPrefs.GetInt("NFLMusic"));
    }

    /// <summary>
    /// Clears the static instance, unhooks the network, signal-recovery and music handlers, frees
    /// the foam texture, resets occupy data and empties the effect cache.
    /// </summary>
    void OnDestroy()
    {
        _ins = null;
        base.OnDestroy();
        RemoveNetworkEvent();
        NetManager.RemoveSignalRecoverCallback(_requestBattleReady);
        EventClass.OnMusicSwitchChange -= ReceiveMusicSettingsChange;
        #region 释放所有像素点
        if (m_foamMap != null)
        {
            Destroy(m_foamMap);
            m_foamMap = null;
        }
        #endregion

        #region 将海战中的临时数据清空
        ClearBattleTempData();
        #endregion
        // Emptying the cache means the next scene instance loads its effect resources again
        // through LoadEffectResource.
        EffectCache.Clear();
    }

    void ClearBattleTempData()
    {
        Wars_Values.p_data.occupyPvpInfo = null;
    }

    /// <summary>
    /// Sets the stage condition.
    /// </summary>
    /// <param name="conNum">Con number.</param>
    void SetStageCondition(Int32 conNum, string mObject)
    {
        // conNum indexes missionData.conditions; one condition supplies the sea prefab, fog color
        // and range, the three trilight ambient colors taken from AmbientColor 0, 1 and 2 as sky,
        // equator and ground, the spray tint and the skybox.
        sea = (Instantiate(Wars_Values.LoadObject(LoadAssetType.conditions, missionData.conditions[conNum].seaLight) as GameObject) as GameObject).transform;
        OceanControlSystem.SetOceanObject(sea.gameObject);
        RenderSettings.fogColor = missionData.conditions[conNum].fogColor;
        RenderSettings.fogStartDistance = missionData.conditions[conNum].nearFog;
        RenderSettings.fogEndDistance = missionData.conditions[conNum].farFog;
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = Wars_Values.missionData.conditions[conNum].AmbientColor[0];
        RenderSettings.ambientEquatorColor = Wars_Values.missionData.conditions[conNum].AmbientColor[1];
        RenderSettings.ambientGroundColor = Wars_Values.missionData.conditions[conNum].AmbientColor[2];
        sprayColor = Wars_Values.LoadObject(LoadAssetType.included, "FoamU") as Material;
        sprayColor.SetColor("_TintColor", missionData.conditions[conNum].sprayColor);
        RenderSettings.skybox = Wars_Values.LoadObject(LoadAssetType.skybox, missionData.conditions[conNum].skyBoxUse) as Material;
        #region 构建海浪动态贴图
        // An existing foam texture is destroyed before a new one is created, so a repeated call
        // does not keep two render textures alive.
        if (m_foamMap != null)
        {
            Destroy(m_foamMap);
        }
        m_foamMap = new RenderTexture(512, 512, 0, RenderTextureFormat.ARGB32);
        m_foamMap.name = "_foamMap" + GetInstanceID().ToString();
        m_foamMap.isPowerOfTwo = true;
        m_foamMap.hideFlags = HideFlags.DontSave;
        // The orthographic size is half the view height, so with aspect 1 the foam camera renders
        // a square 300 by 300 unit area into the 512x512 texture that OceanControlSystem receives.
        foamCam.aspect = 1f;
        foamCam.orthographicSize = 150f;
        foamCam.targetTexture = m_foamMap;
        OceanControlSystem.SetFoamTexture(m_foamMap, foamCam);
        #endregion
        // 更新配置光探针信息
        DynamicGI.UpdateEnvironment();
        // Loads the map object named by the config; the returned object is not stored.
        Wars_Values.LoadObject(LoadAssetType.objects, mObject);
    }

    /// <summary>
    /// InitData runs from the first Update rather than from Awake; this flag makes it run once, and
    /// the scene-change cover is hidden straight after.
    /// </summary>
    Boolean m_IsInitData = false;
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        if (!m_IsInitData)
        {
            InitData();
            m_IsInitData = true;
            DelayHideChangeScenePanel.HideChangeSceneTexture();
        }
        // Armor entries are retried one per frame: success removes the entry, failure moves the
        // cursor on, and the cursor wraps to 0 at the end. With three entries for seats not yet
        // registered the cursor visits 0, 1, 2, 0 and so on.
        if (this.armBuffer.Count > 0)
        {
            if (AssignArmorToShip(this.armBuffer[this.armBufferCount]))
            {
                this.armBuffer.Remove(this.armBuffer[this.armBufferCount]);
            }
            else
            {
                this.armBufferCount++;
            }
            if (this.armBufferCount >= this.armBuffer.Count)
            {
                this.armBufferCount = 0;
            }
        }
        if (this.gunBuffer.Count > 0 && player != null)
        {
        }
        //这个是船的数据的缓存，每帧执行一个。
        if (this.shipBuffer.Count > 0)
        {
            // Same round-robin retry as armor; AssignDataToShip also reports success for a ship
            // already marked shipReady, so such an entry is dropped without being applied again.
            if (AssignDataToShip(this.shipBuffer[this.shipBufferCount]))
            {
                this.shipBuffer.Remove(this.shipBuffer[this.shipBufferCount]);
            }
            else
            {
                this.shipBufferCount++;
            }
            if (this.shipBufferCount >= this.shipBuffer.Count)
            {
                this.shipBufferCount = 0;
            }
        }
        // Called every frame, but it only sends once 0.2 seconds of frame time have built up.
        SynWithServer();
        //基于帧率的计算函数
        this.fpsTimer += Time.deltaTime;
        this.frame++;
        // Once at least one second has passed, the frame counts become the displayed rates and
        // restart; a 1.02 s window with 60 Update calls reports 60.
        if (this.fpsTimer >= 1f)
        {
            this.fps = this.frame;
            this.frame = 0;
            this.fpsThread = this.frameThread;
            this.frameThread = 0;
            this.fpsTimer = 0f;
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            DebugHandler.Log(this.shipStatus.Count);
        }
        // timeCounter counts down only while sent is true and is clamped to exactly 0, because the
        // next block clears sent only on an exact 0 and would never match a negative value.
        if (timeCounter > 0f && sent)
        {
            timeCounter -= Time.deltaTime;
            if (timeCounter < 0)
            {
                timeCounter = 0;
            }
        }
        if (timeCounter == 0 && sent)
        {
            sent = false;
        }

        // 占领系统消息发送
        if (Time.time - m_CurOccupyTime > MOccupyPerTime)
        {
            // Capture-point checks run at most once per MOccupyPerTime (0.5 s); the time of this
            // check is stored before the check runs.
            m_CurOccupyTime = Time.time;
            IsCurPlayerOrAIsOccupy();
        }
    }

    /// <summary>
    /// Threads the update.
    /// </summary>
    public void ThreadUpdate(System.Object i)
    {
        // Updates gun aiming for every ready ship: checks sea height, then for each initialised
        // gun rotates the turret, computes the land point for the player's own guns when useLp is
        // set, and computes the shooting angle. An exception in one gun is logged and the loop
        // goes on to the next gun.
        this.frameThread++;
        foreach (var item in playerObj.Values)
        {
            if (item.ready)
            {
                item.shipManager.CheckSeaHeight();
                for (int k = 0; k < (item.gunMounted).Length; k++)
                {
                    try
                    {
                        Wars_LocalGunData component = item.gunMounted[k];
                        if (component != null)
                        {
                            if (component.init)
                            {
                                component.gunObject.TurretRotation();
                                if (useLp && component.gunObject.shipValue.isPlayer) // 如果是玩家，计算落弹点
                                    component.gunObject.LandPoint();
                                component.gunObject.CalculateShootingAngle();
                            }
                        }
                    }
                    catch (System.Exception e)
                    {
                        DebugHandler.Log(e.ToString());
                    }
                }
            }
        }
    }
    /// <summary>
    /// fixed frame update.
    /// </summary>
    void FixedUpdate()
    {

    }

    /// <summary>
    /// Syns the with server.
    /// </summary>
    void SynWithServer()
    {
        // Returns before the timer starts while missionData is unset; after that the timer grows
        // every frame even while syncing is off, so the first send after _needSync turns on
        // happens immediately.
        if (missionData == null)
        {
            return;
        }

        this.syncTimer += Time.deltaTime;
        if (!_needSync)
        {
            return;
        }

        // A pass runs only when at least 0.2 s have built up, and the timer resets after the pass
        // whether or not anything was sent.
        if (this.syncTimer < 0.2f)
        {
            return;
        }
        if (syncShips != null)
        {
            for (Int32 i = 0; i < syncShips.Count; i++)
            {
                if (syncShips[i] != null)
                {
                    if (syncShips[i].ready && !syncShips[i].sunk)
                    {
                        if (syncShips[i].isOwner)
                        {
                            //修改了如果位置和上次一样就不同步位置。
                            Boolean dirty = false;
                            // An owned, ready, afloat ship is sent only when its root position,
                            // root yaw, speed, shoot angle, turn angle or face angle differs
                            // exactly from the last values sent; each nested check sets dirty on
                            // the first difference it finds.
                            if (syncShips[i].transform.root.position.x == syncShips[i].posX)
                            {
                                if (syncShips[i].transform.root.position.y == syncShips[i].posY)
                                {
                                    if (syncShips[i].transform.root.position.z == syncShips[i].posZ)
                                    {
                                        if (syncShips[i].transform.root.eulerAngles.y == syncShips[i].rotY)
                                        {
                                            if (syncShips[i].objectSpeed == syncShips[i].s_ObjectSpeed &&
                                                syncShips[i].shootAngle == syncShips[i].s_ShootAngle &&
                                                syncShips[i].turnAngle == syncShips[i].s_TurnAngle &&
                                                syncShips[i].faceAngle == syncShips[i].s_FaceAngle)
                                            {
                                            }
                                            else
                                            {
                                                dirty = true;
                                            }
                                        }
                                        else
                                        {
                                            dirty = true;
                                        }
                                    }
                                    else
                                    {
                                        dirty = true;
                                    }
                                }
                                else
                                {
                                    dirty = true;
                                }
                            }
                            else
                            {
                                dirty = true;
                            }
                            if (dirty)
                            {
                                // The values are stored before sending, so the next pass compares
                                // against what the server was last told.
                                syncShips[i].posX = syncShips[i].transform.root.position.x;
                                syncShips[i].posY = syncShips[i].transform.root.position.y;
                                syncShips[i].posZ = syncShips[i].transform.root.position.z;
                                syncShips[i].rotY = syncShips[i].transform.root.eulerAngles.y;
                                syncShips[i].s_ObjectSpeed = syncShips[i].objectSpeed;
                                syncShips[i].s_ShootAngle = syncShips[i].shootAngle;
                                syncShips[i].s_TurnAngle = syncShips[i].turnAngle;
                                syncShips[i].s_FaceAngle = syncShips[i].faceAngle;
                                // 调用移动同步信息
                                SendReq_SyncPlayerInfo(syncShips[i].seatID, syncShips[i].posX, syncShips[i].posY, syncShips[i].posZ, syncShips[i].rotY, syncShips[i].s_ObjectSpeed,
                                    syncShips[i].s_ShootAngle, syncShips[i].s_TurnAngle, syncShips[i].s_FaceAngle);
                            }
                        }
                    }
                }
            }
        }
        this.syncTimer = 0f;
    }
    /// <summary>
    /// Receives the player position.
    /// </summary>
    /// <param name="viewID">View I.</param>
    /// <param name="name">Name.</param>
    /// <param name="squad">Squad.</param>
    /// <param name="level">Level.</param>
    /// <param name="posx">Posx.</param>
    /// <param name="posy">Posy.</param>
    /// <param name="posz">Posz.</param>
    /// <param name="y">The y coordinate.</param>
    void ReceivePlayerPosition(Int32 viewID, String name, String squad, Int32 level, Single posx, Single posy, Single posz, Single y)
    {
        // Builds the buffer and applies it at once through AssignDataToShip; the result is ignored
        // and the buffer is not queued, so a ship not yet registered gets nothing.
        ShipBuffer buffers = new ShipBuffer(viewID, name, squad, level, new Vector3(posx, posy, posz), y);
        AssignDataToShip(buffers);
    }
    /// <summary>
    /// Receives the ship armor.
    /// </summary>
    /// <param name="viewID">View I.</param>
    /// <param name="deckF">Deck f.</param>
    /// <param name="deckM">Deck m.</param>
    /// <param name="deckR">Deck r.</param>
    /// <param name="beltF">Belt f.</param>
    /// <param name="beltM">Belt m.</param>
    /// <param name="beltR">Belt r.</param>
    void ReceiveShipArmor(Int32 viewID, Int32 deckF, Int32 deckM, Int32 deckR, Int32 beltF, Int32 beltM, Int32 beltR)
    {
        // Applies armor at once through AssignArmorToShip without queuing; an unknown seat is
        // ignored.
        ArmorBuffer buffers = new ArmorBuffer(viewID, deckF, deckM, deckR, beltF, beltM, beltR);
        AssignArmorToShip(buffers);
    }
    /// <summary>
    /// Receives the guns set.
    /// </summary>
    /// <param name="gun">Gun.</param>
    /// <param name="sets">Sets.</param>
    /// <param name="viewID">View I.</param>
    /// <param name="typeA">Type a.</param>
    /// <param name="bulletA">Bullet a.</param>
    /// <param name="typeB">Type b.</param>
    /// <param name="bulletB">Bullet b.</param>
    void ReceiveGunsSet(Int32 gun, Int32 sets, Int32 viewID, Int32 typeA, Int32 bulletA, Int32 typeB, Int32 bulletB)
    {
        GunsBuffer buffers = new GunsBuffer(gun, sets, viewID, typeA, bulletA, typeB, bulletB);
    }
    /// <summary>
    /// Applies the status to ship.
    /// </summary>
    /// <returns><c>true</c>, if status to ship was applied, <c>false</c> otherwise.</returns>
    /// <param name="buffer">Buffer.</param>
    /// <param name="target">Target.</param>
    /// <param name="shooter">Shooter.</param>
    Boolean ApplyStatusToShip(BattleStatus buffer, Wars_ShipLocalValue target, Wars_ShipLocalValue shooter)
    {
        // Requires both buffer.p and buffer.s to be keys of playerObj and the ship under buffer.p
        // to be ready; on success target takes the hull HP and the nine part values in order deck,
        // left belt, right belt, three each.
        if (!playerObj.ContainsKey(buffer.p))
        {
            return false;
        }
        if (!playerObj.ContainsKey(buffer.s))
        {
            return false;
        }
        if (!playerObj[buffer.p].ready)
        {
            return false;
        }
        target.hp = buffer.hp;
        target.deck[0] = buffer.deckf;
        target.deck[1] = buffer.deckm;
        target.deck[2] = buffer.deckr;
        target.beltLeft[0] = buffer.blf;
        target.beltLeft[1] = buffer.blm;
        target.beltLeft[2] = buffer.blr;
        target.beltRight[0] = buffer.brf;
        target.beltRight[1] = buffer.brm;
        target.beltRight[2] = buffer.brr;
        return true;
    }
    /// <summary>
    /// Assigns the data to ship.
    /// </summary>
    /// <returns><c>true</c>, if data to ship was assigned, <c>false</c> otherwise.</returns>
    /// <param name="buffer">Buffer.</param>
    Boolean AssignDataToShip(ShipBuffer buffer)
    {
        // Returns false only for an unknown seat, which keeps a buffered entry for retry. The
        // first successful call sets shipReady, adds one to displacement and places the ship at
        // the buffered position with the given yaw; later calls return true and change nothing.
        if (!playerObj.ContainsKey(buffer.viewID))
        {
            return false;
        }
        Wars_ShipLocalValue _ship = playerObj[buffer.viewID];
        if (_ship.shipReady)
        {
            return true;
        }
        _ship.shipReady = true;
        _ship.displacement++;
        _ship.level = buffer.level;
        _ship.shipName = buffer.shipName;
        _ship.squad = buffer.squad;
        _ship.transform.position = buffer.pos;
        _ship.transform.eulerAngles = new Vector3(0, buffer.rot, 0);
        return true;
    }
    /// <summary>
    /// Creates the gun set.
    /// </summary>
    /// <returns>The gun set.</returns>
    /// <param name="viewID">View I.</param>
    /// <param name="sets">Sets.</param>
    /// <param name="gun">Gun.</param>
    /// <param name="maxBulletA">Max bullet a.</param>
    /// <param name="maxBulletB">Max bullet b.</param>
    /// <param name="bulletA">Bullet a.</param>
    /// <param name="bulletB">Bullet b.</param>
    /// <param name="ammoSet">Ammo set.</param>
    Boolean CreateGunSet(Int32 viewID, Int32 sets, Int32 gun, Int32 maxBulletA, Int32 maxBulletB, Int32 bulletA, Int32 bulletB, Int32 ammoSet)
    {
        #region check
        // Mounts or refreshes the gun for slot sets on the ship at viewID, then applies ammo
        // counts and camouflage; returns false for an unknown seat or when any step throws, after
        // logging ship and slot details.
        if (!playerObj.ContainsKey(viewID))
        {
            return false;
        }
        #endregion
        #region datas
        Wars_ShipLocalValue _ship = playerObj[viewID];
        Wars_LocalGunData gunNew = null;
        #endregion
        #region logic : 通过shipType和gun获取gunObject
        try
        {
            // A new gun is built only when the slot is empty; an existing gun is reused, so a
            // repeated battle-info message only updates its ammo and paint.
            if (_ship.gunMounted[sets] == null)
            {
                GameObject gunObj = Wars_Values.LoadObject(LoadAssetType.objects, Wars_Values.GunInfo(gun).objectPath) as GameObject;
                gunObj.name = Wars_Values.GunInfo(gun).gunName;
                gunNew = gunObj.AddComponent<Wars_LocalGunData>();
                gunObj.GetComponent<Wars_ApplyData>().ApplyGunData((gunNew.transform));
                gunNew.gameObject.AddComponent<Wars_NavalGun>();
                gunNew.data.gunFire = new ParticleSystem[gunNew.data.firePosition.Length];
                // One muzzle-flash particle system per fire position, instantiated from the cached
                // effect, parented to the scene manager at zero offset and left inactive; the
                // slots stay null when the gun config has an empty ParticleUse.
                for (Int32 i = 0; i < gunNew.data.firePosition.Length; i++)
                {
                    if (Wars_Values.GunInfo(gun).ParticleUse != String.Empty)
                    {
                        gunNew.data.gunFire[i] = (GameObject.Instantiate(LoadEffectResource(Wars_Values.GunInfo(gun).ParticleUse) as GameObject) as GameObject).
                            GetComponent<ParticleSystem>();
                        gunNew.data.gunFire[i].transform.parent = this.transform;
                        gunNew.data.gunFire[i].transform.localPosition = Vector3.zero;
                        gunNew.data.gunFire[i].transform.localEulerAngles = Vector3.zero;
                        gunNew.data.gunFire[i].gameObject.SetActive(false);
                    }
                }
                gunNew.InitialLocalGun(Wars_Values.GunInfo(gun), this.transform);
                _ship.ApplyGunToObject(gunNew, sets);
                // MaxBullets is forced to at least two entries because slots 0 and 1 are written
                // below for both ammo types.
                if (gunNew.MaxBullets == null || gunNew.MaxBullets.Length < 2)
                {
                    gunNew.MaxBullets = new Int32[2];
                }
                gunNew.transform.parent = _ship.transform;
                gunNew.transform.localPosition = _ship.GunPos[sets];
                // The gun's local yaw is the ship's stored gun rotation plus the gun set's default
                // angle; for example 180 and 10 give 190.
                gunNew.transform.localEulerAngles = new Vector3(0, _ship.GunRot[sets] + _ship.shipData.gunSets[sets].defaultAngle, 0);
                if (!gunNew.gameObject.activeSelf)
                {
                    gunNew.gameObject.SetActive(false);
                }
                // The gun ear object is destroyed when this gun set is configured without one.
                if (gunNew.data.gunEar != null && !_ship.shipData.gunSets[sets].hasEar)
                {
                    Destroy(gunNew.data.gunEar.gameObject);
                }
            }
            else
            {
                gunNew = _ship.gunMounted[sets];
            }

            gunNew.MaxBullets[0] = maxBulletA;
            gunNew.MaxBullets[1] = maxBulletB;
            gunNew.bullets[0] = bulletA;
            gunNew.bullets[1] = bulletB;
            string gunPathResource = String.Empty;
            gunNew.UsingAmmoSet = ammoSet;

            #region New Gun Camouflage Code
            // Camouflage choice: collect the gun's camo entries whose CamoID equals the ship's
            // camouflage. An entry whose SpecGunSet equals this slot wins; otherwise the last
            // entry found with SpecGunSet -1 is used, and more than one of those is logged as an
            // error. With neither, the ship class's default gun coating for this slot applies, as
            // it also does for a CamoPath of "null".
            List<Wars_GlobalGunData.GunCamoData> gunCamoDataList = new List<Wars_GlobalGunData.GunCamoData>();
            Wars_GlobalGunData.GunCamoData gunCamoDataDefault = null;
            for (int k = 0; k < gunNew.gunData.GunCamo.Length; k++)
            {
                if (gunNew.gunData.GunCamo[k].CamoID == _ship.camouflage) // 颜色和船体的颜色是否一致
                {
                    gunCamoDataList.Add(gunNew.gunData.GunCamo[k]);
                }
            }
            bool isHaveCamo = false;
            int defaultNumber = 0;
            for (int g = 0; g < gunCamoDataList.Count; g++)
            {
                if (gunCamoDataList[g].SpecGunSet == -1)
                {
                    ++defaultNumber;
                    gunCamoDataDefault = gunCamoDataList[g];
                    if (defaultNumber > 1)
                        UnityEngine.Debug.LogError("船炮的SpecGunSet的为-1的个数不唯一个");
                }
                if (gunCamoDataList[g].SpecGunSet == sets) // 指定炮塔的皮肤
                {
                    isHaveCamo = true;
                    if (!gunCamoDataList[g].CamoPath.Equals("null"))
                    {
                        for (int k = 0; k < gunNew.data.GunRenders.Length; k++)
                        {
                            if (gunNew.data.GunRenders[k] != null)
                            {
                                gunNew.data.GunRenders[k].sharedMaterial = Wars_Values.ab_handler.LoadObject(LoadAssetType.effects, gunCamoDataList[g].CamoPath, false) as Material;
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < gunNew.data.GunRenders.Length; k++)
                        {
                            if (gunNew.data.GunRenders[k] != null)
                            {
                                gunNew.data.GunRenders[k].sharedMaterial = Wars_Values.DefaultGunCoating[_ship.shipData.objectNum][sets];
                            }
                        }
                    }
                    break;
                }
            }
            bool isDefault = false;
            if (!isHaveCamo && gunCamoDataDefault != null) // 没找到炮塔的皮肤，则指定一个默认的统一皮肤
            {
                isDefault = true;
                if (!gunCamoDataDefault.CamoPath.Equals("null"))
                {
                    for (int k = 0; k < gunNew.data.GunRenders.Length; k++)
                    {
                        if (gunNew.data.GunRenders[k] != null)
                        {
                            gunNew.data.GunRenders[k].sharedMaterial = Wars_Values.ab_handler.LoadObject(LoadAssetType.effects, gunCamoDataDefault.CamoPath, false) as Material;
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < gunNew.data.GunRenders.Length; k++)
                    {
                        if (gunNew.data.GunRenders[k] != null)
                        {
                            gunNew.data.GunRenders[k].sharedMaterial = Wars_Values.DefaultGunCoating[_ship.shipData.objectNum][sets];
                        }
                    }
                }
            }
            // Both flags are false only when no collected entry matched this slot or -1, so this
            // is the fallback to the default coating.
            if (!isDefault && !isHaveCamo) // 设置炮塔的默认涂装（旧）
            {
                for (int k = 0; k < gunNew.data.GunRenders.Length; k++)
                {
                    if (gunNew.data.GunRenders[k] != null)
                    {
                        gunNew.data.GunRenders[k].sharedMaterial = Wars_Values.DefaultGunCoating[_ship.shipData.objectNum][sets];
                    }
                }
            }
            #endregion
            return true;
        }
        catch
        {
            DebugHandler.Log(_ship.shipData.objectNum.ToString());
            DebugHandler.Log(playerObj.Count.ToString() + "   " + _ship.roomPos.ToString() + "   " + _ship.gunMounted.Length.ToString() + "   " + sets.ToString() + "   " + gun.ToString());
        }
        return false;
        #endregion
    }

    /// <summary>
    /// 加载特效资源（炮口火焰、炮弹爆炸、水柱等） 
    /// </summary>
    Dictionary<string, object> EffectCache = new Dictionary<string, object>();
    /// <summary>
    /// Loads an effect by name once and serves later requests from EffectCache; a failed load is
    /// logged, returns null and is not cached, so the next call tries again.
    /// </summary>
    private object LoadEffectResource(string fileName)
    {
        object goGunflashParticleSystem = null;
        if (!EffectCache.ContainsKey(fileName))
        {
            goGunflashParticleSystem = Wars_Values.LoadObject(LoadAssetType.effects, fileName);
            if (goGunflashParticleSystem == null)
            {
                DebugHandler.LogError("Load effect resource Is Error: " + fileName);
                return null;
            }
            EffectCache.Add(fileName, goGunflashParticleSystem);
            return goGunflashParticleSystem;
        }
        else
        {
            return EffectCache[fileName];
        }
    }

    /// <summary>
    /// Assigns the armor to ship.
    /// </summary>
    /// <returns><c>true</c>, if armor to ship was assigned, <c>false</c> otherwise.</returns>
    /// <param name="buffer">Buffer.</param>
    Boolean AssignArmorToShip(ArmorBuffer buffer)
    {
        // Writes the six armor values to both the armor arrays and their tem copies, failing only
        // for an unknown seat. CalculateDisplacement reads deckArmor and beltArmor, so armor has
        // to be applied before it.
        if (!playerObj.ContainsKey(buffer.viewID))
        {
            return false;
        }
        Wars_ShipLocalValue _ship = playerObj[buffer.viewID];
        _ship.deckArmor[0] = _ship.temdeckArmor[0] = buffer.deckF;
        _ship.deckArmor[1] = _ship.temdeckArmor[1] = buffer.deckM;
        _ship.deckArmor[2] = _ship.temdeckArmor[2] = buffer.deckR;
        _ship.beltArmor[0] = _ship.tembeltArmor[0] = buffer.beltF;
        _ship.beltArmor[1] = _ship.tembeltArmor[1] = buffer.beltM;
        _ship.beltArmor[2] = _ship.tembeltArmor[2] = buffer.beltR;
        return true;
    }
    /// <summary>
    /// Calculates the displacement.
    /// </summary>
    /// <param name="viewID">View I.</param>
    /// <param name="d0">D0.</param>
    /// <param name="d1">D1.</param>
    /// <param name="d2">D2.</param>
    /// <param name="bl0">Bl0.</param>
    /// <param name="bl1">Bl1.</param>
    /// <param name="bl2">Bl2.</param>
    /// <param name="br0">B r0.</param>
    /// <param name="br1">B r1.</param>
    /// <param name="br2">B r2.</param>
    /// <param name="shiphp">Shiphp.</param>
    void CalculateDisplacement(Int32 viewID, Int32 d0, Int32 d1, Int32 d2, Int32 bl0, Int32 bl1, Int32 bl2, Int32 br0, Int32 br1, Int32 br2, Int32 shiphp)
    {
        // Finishes a ship's setup: sums gun and armor weight into its mass, writes part and hull
        // HP, and on the first call, while ready is still false, enables its guns and ship
        // manager, adds an AI where needed and puts it in a team list; then marks it ready and
        // active.
        if (!playerObj.ContainsKey(viewID))
        {
            return;
        }
        Wars_ShipLocalValue _ship = playerObj[viewID];
        // Per mounted slot, gun weight is the gun's own weight plus, for each of the two ammo
        // types, whole binds of max bullets times weightPerBind. Example: weight 50, MaxBullets 30
        // and 12, bind 10, weightPerBind 4 gives 50 + 3*4 + 1*4 = 66, since integer division drops
        // the partial bind.
        Int32 gunWeight = 0;
        for (Int32 i = 0; i < _ship.shipData.gunSets.Length; i++)
        {
            if (_ship.gunMounted[i] != null)
            {
                gunWeight += _ship.gunMounted[i].gunData.weight;
                gunWeight += _ship.gunMounted[i].MaxBullets[0] / _ship.gunMounted[i].gunData.bind * _ship.gunMounted[i].gunData.weightPerBind;
                gunWeight += _ship.gunMounted[i].MaxBullets[1] / _ship.gunMounted[i].gunData.bind * _ship.gunMounted[i].gunData.weightPerBind;
            }
        }
        Int32 armorWeight = 0;
        // Armor weight is each of the three deck values times the class's per-unit deck weight
        // plus each of the three belt values times its per-unit belt weight.
        for (Int32 i = 0; i < 3; i++)
        {
            armorWeight += _ship.deckArmor[i] * _ship.shipData.shipData[0].armorWeightDeck;
            armorWeight += _ship.beltArmor[i] * _ship.shipData.shipData[0].armorWeightBelt;
        }
        // Guns get their ship data and are switched on only the first time the ship is set up.
        if (!_ship.ready)
        {
            for (Int32 k = 0; k < _ship.gunMounted.Length; k++)
            {
                if (_ship.gunMounted[k] != null)
                {
                    _ship.gunMounted[k].GetComponent<Wars_NavalGun>().ApplyDataToGun(_ship, k);
                    _ship.gunMounted[k].GetComponent<Wars_NavalGun>().SetGunEnabled(true);
                }
            }
        }
        _ship.deck[0] = d0;
        _ship.deck[1] = d1;
        _ship.deck[2] = d2;
        _ship.beltLeft[0] = bl0;
        _ship.beltLeft[1] = bl1;
        _ship.beltLeft[2] = bl2;
        _ship.beltRight[0] = br0;
        _ship.beltRight[1] = br1;
        _ship.beltRight[2] = br2;
        // Mass and displacement both become the class minimum displacement plus gun and armor
        // weight, replacing the value AssignDataToShip raised by one.
        _ship.GetComponent<Rigidbody>().mass = _ship.displacement = _ship.shipData.shipData[0].minDisplace + gunWeight + armorWeight;
        _ship.hp = shiphp;
        // A class whose floatPower is 0 takes the mass just computed as its float power.
        if (_ship.shipData.shipData[0].floatPower == 0)
        {
            _ship.shipData.shipData[0].floatPower = (Int32)_ship.GetComponent<Rigidbody>().mass;
        }
        if (!_ship.ready)
        {
            _ship.GetComponent<Wars_ShipManager>().SetShipEnable(true, !this.missionData.needSync[Wars_Values.CombatData.battleType]);
            // In battle types that need sync, every owned ship other than the player's gets a
            // level-6 AI aimed at the other team. Otherwise only ships owned by the player's seat
            // but sailing under another seat get an AI whose level comes from the mission AI
            // config, with the player as master when the ship's playerID is the local player's.
            if (this.missionData.needSync[Wars_Values.CombatData.battleType])
            {
                if (_ship != player && _ship.isOwner) //  (C-S)当前船的归属
                {
                    GameObject ob2 = new GameObject("AIObject");
                    ob2.transform.parent = _ship.transform;
                    ob2.transform.localPosition = Vector3.zero;
                    Wars_AIObject ai = ob2.AddComponent<Wars_AIObject>();
                    ai.aiLevel = 6;
                    ai.master = null;
                    ai.Initialize(_ship, _ship.playerTeam == 0 ? teamB : teamA, 100000f, 100000f);
                }
                if (_ship.playerTeam == 0)
                {
                    teamA.Add(_ship);
                }
                else
                {
                    teamB.Add(_ship);
                }
            }
            else
            {
                if (_ship.seatID != _ship.ownerSeatID && player != null && _ship.ownerSeatID == player.seatID) //  (C-S)如果该船属于玩家所持有的船，包括本体和被玩家操控的船
                {
                    GameObject ob2 = new GameObject("AIObject");
                    ob2.transform.parent = _ship.transform;
                    ob2.transform.localPosition = Vector3.zero;
                    Wars_AIObject ai = ob2.AddComponent<Wars_AIObject>();

					List<NorneDor.WarsMissionAICfg> warsMissionAICfgList = Singleton<NorneDor.CfgMgr>.Instance.GetFromMultipleDic<NorneDor.WarsMissionAICfg>(
						NorneDor.CfgType.WarsMissionAI,Wars_Values.CombatData.MissionID);
					
					int index = -1;
					// The first config entry whose MissionAIID equals the ship's playerID sets the
					// AI level; with no match the AI keeps its default level.
					for(int i=0;i<warsMissionAICfgList.Count;i++)
						if (_ship.playerID == warsMissionAICfgList[i].MissionAIID)
                	    {
							index = i;
							ai.aiLevel = warsMissionAICfgList[i].AiLevel;
							break;
						}

                    ai.master = null;
                    if (_checkIsPlayerSelf(_ship.gameObject.name, _ship.playerID))
                    {
                        ai.master = player;
                        ai.aiBehaviour = 0;
                    }
                    ai.Initialize(_ship, _ship.playerTeam == 0 ? teamB : teamA, 100000f, 100000f);
                }
                if (_ship.playerTeam == 0)
                {
                    teamA.Add(_ship);
                }
                else
                {
                    teamB.Add(_ship); // (C-S)所有船都会加入这个列表
                }
            }
        }
        DebugHandler.Log(_ship.gameObject.name + "  is Good");
        // ready is set last, so the first-call branches above run once per ship even when battle
        // info for the same seat arrives again.
        _ship.ready = true;
        _ship.gameObject.SetActive(true);
    }
    /// <summary>
    /// Players the battle status update.
    /// </summary>
    /// <param name="deckf">Deckf.</param>
    /// <param name="deckm">Deckm.</param>
    /// <param name="deckr">Deckr.</param>
    /// <param name="blf">Blf.</param>
    /// <param name="blm">Blm.</param>
    /// <param name="blr">Blr.</param>
    /// <param name="brf">Brf.</param>
    /// <param name="brm">Brm.</param>
    /// <param name="brr">Brr.</param>
    /// <param name="hp">Hp.</param>
    /// <param name="s">S.</param>
    /// <param name="p">P.</param>
    /// <param name="t">T.</param>
    void PlayerBattleStatusUpdate(Int32 deckf, Int32 deckm, Int32 deckr, Int32 blf, Int32 blm, Int32 blr, Int32 brf, Int32 brm, Int32 brr, Int32 hp, Int32 s, Int32 p, Int32 t)
    {
        BattleStatus buffer = new BattleStatus(deckf, deckm, deckr, blf, blm, blr, brf, brm, brr, hp, s, p);

    }
    /// <summary>
    /// Players the ship smoking.
    /// </summary>
    /// <param name="p">P.</param>
    public void PlayerShipSmoking(Int32 p)
    {
        // Ignores unknown or sunk seats; otherwise the ship starts its own smoke.
        if (!this.playerObj.ContainsKey(p))
        {
            return;
        }
        if (this.playerObj[p].sunk)
        {
            return;
        }
        playerObj[p].PlayerShipSmoking();
    }
    /// <summary>
    /// Players the data status.
    /// </summary>
    /// <param name="p">P.</param>
    /// <param name="s">S.</param>
    public void PlayerDataStatus(Int32 p, Boolean s)
    {
    }
    /// <summary>
    /// Sets the destroyer skill.
    /// </summary>
    /// <param name="timeUsing">Time using.</param>
    /// <param name="cdTime">Cd time.</param>
    void SetDestroyerSkill(Single timeUsing, Single cdTime)
    {
        // Both values are static on Wars_ShipManager, so every ship shares the same smoke cooldown
        // and duration.
        Wars_ShipManager.smokeCD = cdTime;
        Wars_ShipManager.maxSmoke = timeUsing;
    }
    /// <summary>
    /// Sets the gun status.
    /// </summary>
    /// <param name="gun">Gun.</param>
    /// <param name="shootForce">Shoot force.</param>
    /// <param name="reload">Reload.</param>
    /// <param name="sx">S x.</param>
    /// <param name="sy">S y.</param>
    /// <param name="rot">Rot.</param>
    void SetGunStatus(Int32 gun, Single shootForce, Single reload, Single sx, Single sy, Single rot)
    {
        Wars_Values.GunInfo(gun).shootForce = shootForce;
        Wars_Values.GunInfo(gun).maxReload = reload;
        Wars_Values.GunInfo(gun).spread.x = sx;
        Wars_Values.GunInfo(gun).spread.y = sy;
        Wars_Values.GunInfo(gun).rotateSpeed = rot;
    }
    /// <summary>
    /// Sets the shibshi status.
    /// </summary>
    /// <param name="ship">Ship.</param>
    /// <param name="maxS">Max s.</param>
    /// <param name="acc">Acc.</param>
    /// <param name="dec">Dec.</param>
    /// <param name="mta">Mta.</param>
    /// <param name="tlag">Tlag.</param>
    /// <param name="fls">Fls.</param>
    /// <param name="flt">Flt.</param>
    /// <param name="fla">Fla.</param>
    void SetShipStatus(Int32 ship, Single maxS, Single acc, Single dec, Single mta, Single tlag, Single fls, Single flt, Single fla)
    {
        // Note that fls, flt and fla go to fullLoadSpeed, fullLoadTurn and fullLoadAcc, while the
        // assignments below are written in a different order from the parameters.
        Wars_Values.ShipInfo(ship).maxSpeed = maxS;
        Wars_Values.ShipInfo(ship).shipData[0].acce = acc;
        Wars_Values.ShipInfo(ship).shipData[0].dece = dec;
        Wars_Values.ShipInfo(ship).shipData[0].maxturnAngle = mta;
        Wars_Values.ShipInfo(ship).shipData[0].turnLag = tlag;
        Wars_Values.ShipInfo(ship).shipData[0].fullLoadAcc = fla;
        Wars_Values.ShipInfo(ship).shipData[0].fullLoadSpeed = fls;
        Wars_Values.ShipInfo(ship).shipData[0].fullLoadTurn = flt;
    }
    /// <summary>
    /// Gives the player status.
    /// </summary>
    /// <param name="d">D.</param>
    void GivePlayerStatus(Single d)
    {
        // Starts the countdown that Update runs; sent stays true until d seconds of frame time
        // pass, and a d of 0 lets Update clear sent on the next frame.
        this.timeCounter = d;
        this.sent = true;
    }
    /// <summary>
    /// Receiveds the gun data.
    /// </summary>
    /// <returns><c>true</c>, if gun data was receiveded, <c>false</c> otherwise.</returns>
    /// <param name="dataNum">Data number.</param>
    Boolean ReceivedGunData(Int32 dataNum)
    {
        // True only for an index below toGunNum's count whose entry is not -1.
        if (dataNum < this.toGunNum.Count && this.toGunNum[dataNum] != -1)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Players the fire weapon.
    /// </summary>
    /// <param name="ammoSet">Ammo set.</param>
    /// <param name="barrelUse">Barrel use.</param>
    /// <param name="sets">Sets.</param>
    /// <param name="firePosX">Fire position x.</param>
    /// <param name="firePosY">Fire position y.</param>
    /// <param name="firePosZ">Fire position z.</param>
    /// <param name="fireDirX">Fire dir x.</param>
    /// <param name="fireDirY">Fire dir y.</param>
    /// <param name="fireDirZ">Fire dir z.</param>
    /// <param name="hitID">Hit I.</param>
    void PlayerFireWeapon(Int32 ammoSet, Int32 barrelUse, Int32 sets, Single firePosX, Single firePosY, Single firePosZ, Single fireDirX, Single fireDirY, Single fireDirZ, Int32 hitID, Single x, Single y, Single b, Int32 p)
    {
        // Replays a shot for a registered ship that is not sunk; the last argument to ShootGunsNet
        // is true for ships this client does not own and false for owned ones.
        if (!playerObj.ContainsKey(p))
        {
            return;
        }
        Wars_ShipLocalValue _ship = playerObj[p];
        if (_ship.sunk)
        {
            return;
        }
        if (!_ship.isOwner)
        {
            _ship.gunMounted[sets].GetComponent<Wars_NavalGun>().ShootGunsNet(barrelUse, ammoSet, new Vector3(firePosX, firePosY, firePosZ), new Vector3(fireDirX, fireDirY, fireDirZ), hitID, x, y, b, 0, true);
        }
        else
        {
            _ship.gunMounted[sets].GetComponent<Wars_NavalGun>().ShootGunsNet(barrelUse, ammoSet, new Vector3(firePosX, firePosY, firePosZ), new Vector3(fireDirX, fireDirY, fireDirZ), hitID, x, y, b, 0, false);
        }
    }
    /// <summary>
    /// Ans_s the player fire gun.
    /// </summary>
    /// <param name="shooterSeatID">Shooter seat I.</param>
    /// <param name="gunSetID">Gun set I.</param>
    /// <param name="barrelID">Barrel I.</param>
    /// <param name="firePos">Fire position.</param>
    /// <param name="hitID">Hit I.</param>
    void Ans_PlayerFireGun(Int32 shooterSeatID, Int32 gunSetID, Int32 barrelID, MsgClass.FirePosition firePos, Int32 hitID, Int32 ammoSetUsing, Int32 randomID)
    {
        if (!playerObj.ContainsKey(shooterSeatID))
        {
            return;
        }
        // RandomID is first set to the server's value; the three GetRandomTable calls then receive
        // it by reference, in this order, for the shot's three random arguments.
        Wars_ShipLocalValue _ship = playerObj[shooterSeatID];
        _ship.RandomID = randomID;
        _ship.gunMounted[gunSetID].GetComponent<Wars_NavalGun>().ShootGunsNet(barrelID, ammoSetUsing, new Vector3(firePos.posX, firePos.posY, firePos.posZ), new Vector3(firePos.dirX, firePos.dirY, firePos.dirZ), hitID, GetRandomTable(ref _ship.RandomID), GetRandomTable(ref _ship.RandomID), GetRandomTable(ref _ship.RandomID), 0, _ship.isOwner);
    }

    /// <summary>
    ///  Events the status.
    /// </summary>
    /// <param name="t">T.</param>
    void EventStatus(Int32 t)
    {
    }
    #endregion

    #region Events
    #region 添加/移除(Add/Remove)网络事件
    /// <summary>
    /// Adds the network event.
    /// </summary>
    void AddNetworkEvent()
    {
        #region Contoller Buttons
        // Some codes are registered through EventClass and the rest through NetManager;
        // RemoveNetworkEvent mirrors each registration, error listeners included, and any handler
        // added here needs its matching removal there.
        EventClass.AddListener(SToCEventCode.SHIP_WRECK_RLT, _receiveWreck);
        NetManager.AddListener(SToCEventCode.REQ_CONFIRM_HIT_RLT, _receiveConfirmHit);
        NetManager.AddListener(SToCEventCode.REQ_NEXT_STAGE_RLT, _receiveNextStage);
        EventClass.AddListener(SToCEventCode.REQ_LEAVE_BATTLE_RLT, _receiveLeaveBattle);
        NetManager.AddListener(SToCEventCode.REQ_PLAYER_BATTLE_INFO, _receivePlayerBattleInfo);
        NetManager.AddErrorListener(SToCEventCode.REQ_PLAYER_BATTLE_INFO, _receivePlayerBattleInfoError);
        NetManager.AddListener(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT, _receivePlayerFireGun);

		NetManager.AddListener(SToCEventCode.REQ_BATTLE_OVER_RLT,_receiveBattleOver);
        NetManager.AddListener(SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT, _receiveSyncPlayerInfo);
        NetManager.AddErrorListener(SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT, _receiveSyncPlayerInfoError);
        NetManager.AddListener(SToCEventCode.REQ_PLAYER_RESPAWN_RLT, _receivePlayerRespawn);
        NetManager.AddErrorListener(SToCEventCode.REQ_PLAYER_RESPAWN_RLT, _receivePlayerRespawnError);
        NetManager.AddListener(SToCEventCode.SHIP_DEBUFF_RLT, _receivePlayerShipDebuff);
        NetManager.AddListener(SToCEventCode.SHIP_HP_CHANGE_RLT, _receivePlayerShipHPChange);

        NetManager.AddListener(SToCEventCode.PLAYER_DEVICE_SHIP_COLLIDITION_RLT, _receiveOnShipCollided);
        #endregion
    }
    /// <summary>
    /// Removes the network event.
    /// </summary>
    void RemoveNetworkEvent(){
        #region Contoller Buttons
        EventClass.RemoveListener(SToCEventCode.SHIP_WRECK_RLT, _receiveWreck);
        NetManager.RemoveListener(SToCEventCode.REQ_CONFIRM_HIT_RLT, _receiveConfirmHit);
        NetManager.RemoveListener(SToCEventCode.REQ_NEXT_STAGE_RLT, _receiveNextStage);
        EventClass.RemoveListener(SToCEventCode.REQ_LEAVE_BATTLE_RLT, _receiveLeaveBattle);
        NetManager.RemoveListener(SToCEventCode.REQ_PLAYER_BATTLE_INFO, _receivePlayerBattleInfo);
        NetManager.RemoveErrorListener(SToCEventCode.REQ_PLAYER_BATTLE_INFO, _receivePlayerBattleInfoError);
        NetManager.RemoveListener(SToCEventCode.REQ_PLAYER_FIRE_GUN_RLT, _receivePlayerFireGun);

		NetManager.RemoveListener(SToCEventCode.REQ_BATTLE_OVER_RLT,_receiveBattleOver);
        NetManager.RemoveListener(SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT, _receiveSyncPlayerInfo);
        NetManager.RemoveErrorListener(SToCEventCode.REQ_SYNC_PLAYER_INFO_RLT, _receiveSyncPlayerInfoError);
        NetManager.RemoveListener(SToCEventCode.REQ_PLAYER_RESPAWN_RLT, _receivePlayerRespawn);
        NetManager.RemoveErrorListener(SToCEventCode.REQ_PLAYER_RESPAWN_RLT, _receivePlayerRespawnError);
        NetManager.RemoveListener(SToCEventCode.SHIP_DEBUFF_RLT, _receivePlayerShipDebuff);
        NetManager.RemoveListener(SToCEventCode.SHIP_HP_CHANGE_RLT, _receivePlayerShipHPChange);
        NetManager.RemoveListener(SToCEventCode.PLAYER_DEVICE_SHIP_COLLIDITION_RLT, _receiveOnShipCollided);
        #endregion
    }
    #endregion

    #region 上层数据传输

    void PlayerBattleSceneLoaded(Int32 room, Int32 number)
    {
        try
        {
            // Photon custom operation with its parameters keyed 1 and 2; the final true asks
            // Photon for reliable delivery.
            Dictionary<Byte, System.Object> dict = new Dictionary<byte, object>
            {
                { (byte)1, room },
                { (byte)2, number }
            };
            PhotonGlobal.PS.nflPeer.OpCustom((byte)BToSEventCode.PLAYER_NOT_BATTLE_SCENE_LOADED, dict, true);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    void PlayerBattleSceneReady(Int32 a, Int32 b, Int32 c)
    {
        try
        {
            Dictionary<Byte, System.Object> dict = new Dictionary<byte, object>
            {
                { (byte)1, a },
                { (byte)2, b },
                { (byte)3, c }
            };
            // Sends a, b and c under keys 1 to 3 as a reliable Photon operation.
            PhotonGlobal.PS.nflPeer.OpCustom((byte)BToSEventCode.PLAYER_NOT_BATTLE_READY, dict, true);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    void PlayerMissionLoaded(Int32 room, Int32 playerNum)
    {
        try
        {
            Dictionary<Byte, System.Object> dict = new Dictionary<byte, object>
			{
				{ (byte)1, room },
				{ (byte)2, playerNum }
			};
            PhotonGlobal.PS.nflPeer.OpCustom((byte)BToSEventCode.PLAYER_NOT_MISSION_LOADED, dict, true);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    void PlayerStatus(Int32 room)
    {
        try
        {
            Dictionary<Byte, System.Object> dict = new Dictionary<byte, object>
			{
				{ (byte)1, room }
			};
            PhotonGlobal.PS.nflPeer.OpCustom((byte)BToSEventCode.PLAYER_NOT_STATUS, dict, true);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    void PlayerDataStatusBack(Single a, Single b, Single c, Single d, Single e, Int32 f)
    {
        try
        {
            // Sends the six values under keys 1 to 6 in parameter order, reliably.
            Dictionary<Byte, System.Object> dict = new Dictionary<byte, object>
			{
				{ (byte)1, a },
				{ (byte)2, b },
				{ (byte)3, c },
				{ (byte)4, d },
				{ (byte)5, e },
				{ (byte)6, f }
			};
            PhotonGlobal.PS.nflPeer.OpCustom((byte)BToSEventCode.PLAYER_NOT_STATUS_BACK, dict, true);
        }
        catch (Exception e2)
        {
            throw e2;
        }
    }
    void PlayerFireGun(Int32 barrelUse, Int32 gunNum, Vector3 firePos, Vector3 fireDir, Int32 x, Int32 y, Int32 b)
    {
        try
        {
            // The fire positions and directions are sent as Vector3 values under keys 3 and 4
            // alongside the barrel, gun and three integer values.
            Dictionary<Byte, System.Object> dict = new Dictionary<byte, object>
			{
				{ (byte)1, barrelUse },
				{ (byte)2, gunNum },
				{ (byte)3, firePos },
				{ (byte)4, fireDir },
				{ (byte)5, x },
				{ (byte)6, y },
				{ (byte)7, b }
			};
            PhotonGlobal.PS.nflPeer.OpCustom((byte)BToSEventCode.PLAYER_NOT_FIRE_GUN, dict, true);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// 发送征服点信息
    /// </summary>
    /// <param name="point"> Point.</param>
    /// <param name="team"> Team.</param>
    void SendCapturePointData(Int32 point, Int32 team, Int32 cp)
    {
    }
    /// <summary>
    /// 玩家征服中的信息
    /// </summary>
    /// <param name="point"> 征服点.</param>
    void SendPlayerCapturing(Int32 point)
    {
        try
        {
            Dictionary<Byte, System.Object> dict = new Dictionary<byte, object>
			{
				{ (byte)1, point }
			};
            // Unlike the other Photon sends in this class, this one passes false, so Photon sends
            // it unreliably.
            PhotonGlobal.PS.nflPeer.OpCustom((byte)BToSEventCode.PLAYER_NOT_CAPTURING, dict, false);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    void CommanderLockTarget(Int32 from, Int32 target)
    {
        // Sets the commander ship's lockedTarget; a target of -1 is always accepted, while any
        // other target that is not in playerObj leaves the lock unchanged.
        Wars_ShipLocalValue _from = null;
        if (!playerObj.TryGetValue(from, out _from))
        {
            return;
        }
        Wars_ShipLocalValue _target = null;
        if (target != -1 && !playerObj.TryGetValue(target, out _target))
        {
            return;
        }
        Int32 ft = _from.lockedTarget;
        _from.lockedTarget = target;
    }

    void OnSynchronizationPosA(Int32 viewID, Single px, Single pz, Single ry, Int32 pCode)
    {
        Wars_ShipLocalValue ship = null;
        if (!playerObj.TryGetValue(viewID, out ship))
        {
            return;
        }
        // pCode orders the packets: one whose code is not above the last applied code for this
        // channel is dropped, so a late packet cannot move the ship back. After code 12, codes 11
        // and 12 are ignored and 13 is applied.
        if (pCode <= ship.pCodePosA)
        {
            return;
        }
        ship.syncPosA = true;
        ship.posX = px;
        ship.posZ = pz;
        ship.rotY = ry;
        ship.pCodePosA = pCode;
    }
    void OnSynchronizationPosB(Int32 viewID, Single py, Single rx, Single rz, Int32 pCode)
    {
        Wars_ShipLocalValue ship = null;
        if (!playerObj.TryGetValue(viewID, out ship))
        {
            return;
        }
        // Channel B keeps its own counter, so A, B and control packets are ordered independently
        // of each other.
        if (pCode <= ship.pCodePosB)
        {
            return;
        }
        ship.syncPosB = true;
        ship.posY = py;
        ship.rotX = rx;
        ship.rotZ = rz;
        ship.pCodePosB = pCode;
    }
    void OnSynchronizationCon(Int32 viewID, Single sp, Single ta, Single sa, Single fa, Single fc, Int32 pCode)
    {
        Wars_ShipLocalValue ship = null;
        if (!playerObj.TryGetValue(viewID, out ship))
        {
            return;
        }
        // The control channel uses pCodeCon the same way as the position channels.
        if (pCode <= ship.pCodeCon)
        {
            return;
        }
        ship.syncCon = true;
        ship.objectSpeed = sp;
        ship.turnAngle = ta;
        ship.shootAngle = sa;
        ship.faceAngle = fa;
        ship.focusAngle = fc;
        ship.pCodeCon = pCode;
    }

    #endregion
    #endregion
    #region 请求逃跑
    /// <summary>
    /// 请求逃跑
    /// </summary>
    /// <param name="isForce">If set to <c>true</c> is force.</param>
    public void RequestLeaveBattle(Int32 isForce)
    {
        MsgClass.Req_LeaveBattle req = new MsgClass.Req_LeaveBattle();
        // isForce is sent to the server as given.
        req.isForce = isForce;
        NetManager.Send(req, CToSEventCode.HANDLE_LEAVE_BATTLE);
        DebugHandler.Log("Have send LeaveBattle Request to server");
    }
    /// <summary>
    /// 收到逃跑成功的请求
    /// </summary>
    /// <param name="sd">Sd.</param>
    void _receiveLeaveBattle(SessionData sd)
    {
        DebugHandler.Log("2402 Wars_SceneManage._receiveLeaveBattle");

        MsgClass.Ans_LeaveBattle ans = sd.getData<MsgClass.Ans_LeaveBattle>() as MsgClass.Ans_LeaveBattle;
        // Only an answer for the local player's own seat leaves for the menu; answers about other
        // seats are ignored.
        if (ans == null || ans.seatID != player.seatID)
            return;

        ChangeScenePanel.GoTo("Menu");
    }
    #endregion

    #region 战局信息相关消息收发
    #region 收到玩家的战局信息
    private void _receivePlayerBattleInfo(SessionData sd)
    {
        int progess = 0;
        try
        {
            DebugHandler.Log("2404 Wars_SceneManage._receivePlayerBattleInfo");
            MsgClass.Ans_PlayerBattleInfo ansPBInfo = sd.getData<MsgClass.Ans_PlayerBattleInfo>();
            progess++;

            // When the status has the IS_CAL bit, playerName holds a number that is looked up in
            // npcNameDic to get the display name.
            bool isBioShip = new GamePlayUtility.BitFlagObject(ansPBInfo.status).GetBitStatus((int)DEF_SHIP_STATUS.IS_CAL);
            progess++;
            if (isBioShip)
            {
                int id = Convert.ToInt32(ansPBInfo.playerName);
                ansPBInfo.playerName = Wars_Values.npcNameDic[id];
            }
            progess++;

            // For the local player, the battle start record gets ship class name, ship name, team
            // and battle type, and TEAM battles also ask the server to refresh team scores.
            if (_checkIsPlayerSelf(ansPBInfo.playerName, ansPBInfo.playerID))
            {
                string shipClassName = Wars_Values.typesShipNameDic[ansPBInfo.shipInfo.shipClass];
                ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].shipClassName = shipClassName;
                ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].shipName = ansPBInfo.shipInfo.shipName;
                ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].teamID = ansPBInfo.team;
                ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].battleType = Wars_Values.CombatData.battleType;
                if (Wars_Values.CombatData.battleType == (int)DataType.BattleType.TEAM)
                {
                    MsgClass.Req_RefreshTeamScore reqRefresh = new MsgClass.Req_RefreshTeamScore();
                    NetManager.Send(reqRefresh, CToSEventCode.HANDLE_REFRESH_TEAM_SCORE);
                }
            }

            progess++;
            // pTagRepeated stays true only when no entry has this playerID; matching entries are
            // replaced in place, otherwise the info is appended, so a repeated message replaces
            // rather than duplicates.
            bool pTagRepeated = true;
            for (int i = 0; i < ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].psInfoList.Count; i++)
            {
                if (ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].psInfoList[i].playerID == ansPBInfo.playerID)
                {
                    ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].psInfoList[i] = ansPBInfo;
                    pTagRepeated = false;
                }
            }
            progess++;
            if (pTagRepeated)
            {
                ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].psInfoList.Add(ansPBInfo);
            }
            progess++;
            DebugHandler.Log("receivced player info , seat ID : " + ansPBInfo.seatID + " , Ship : " + ansPBInfo.shipInfo.shipClass);
            Wars_ShipLocalValue ship = null;

            // The first message for a seat creates the ship object with displacement 0; later
            // messages for a known seat reuse it.
            if (!playerObj.ContainsKey(ansPBInfo.seatID))
            {
                ship = CreateWarship(ansPBInfo.shipInfo.shipClass, 0, ansPBInfo.team, ansPBInfo.playerName, ansPBInfo.shipInfo.camouflage,
                    ansPBInfo.seatID, ansPBInfo.fleetTag, ansPBInfo.ownerSeatID, ansPBInfo.randomID, ansPBInfo.status, ansPBInfo.playerID, ansPBInfo.shipInfo.flagID, ansPBInfo.originTeamID);
                if (ansPBInfo.techInfo != null)
                {
                    ship.Property = CommonFunc.Instance.TechInfoToPartProperty(ansPBInfo.techInfo);
                }

                if (_checkIsPlayerSelf(ansPBInfo.playerName, ansPBInfo.playerID))
                {
                    // For the local player's ship the two TestWave transforms become children at
                    // zero rotation, at floatPointsFront + 1 and floatPointsFront - 3.5 along the
                    // ship's z axis; for floatPointsFront 20 that is 21 and 16.5.
                    TestWave[0].parent = ship.transform;
                    TestWave[1].parent = ship.transform;
                    TestWave[0].localPosition = new Vector3(0f, 0f, ship.shipData.shipData[0].floatPointsFront + 1);
                    TestWave[1].eulerAngles = TestWave[0].eulerAngles = Vector3.zero;
                    TestWave[1].localPosition = new Vector3(0f, 0f, ship.shipData.shipData[0].floatPointsFront - 3.5f);
                }
                playerObj.Add(ansPBInfo.seatID, ship);
            }
            else //(C-S)船的归属发生变化时会被调用到
            {
                ship = playerObj[ansPBInfo.seatID];
            }

            progess++;
            ship.playerTeam = ansPBInfo.team;
            ship.fleetTag = ansPBInfo.fleetTag;
            ship.seatID = ansPBInfo.seatID;
            ship.RandomID = ansPBInfo.randomID;
            // 第一条船信息与本玩家不一致时提示
            if (!_checkIsPlayerSelf2(ansPBInfo.playerName, ansPBInfo.playerID) && playerObj.Count == 1)
            {
                // Fires when the only registered ship does not match the local account by both ID
                // and case-insensitive name; the box shows the localized tip followed by the local
                // and received name and ID pairs.
                string mismatchInfo = "Name:" + Wars_Values.p_data.playerName + " ID:" + Wars_Values.p_data.id.ToString() + "\n rName:" + ansPBInfo.playerName + " rID:" + ansPBInfo.playerID.ToString();
                string tipText = string.Empty;
                Wars_Values.stringsDic.TryGetValue(2234, out tipText);
                MessageBox.Show(new MessageBoxInfo()
                {
                    isShowOk = true,
                    contentStr = tipText + "\n" + mismatchInfo
                });
            }
            progess++;
            // The local player's ship becomes player and observer, is marked as player and owner
            // and loses its click box; a ship whose ownerSeatID is the player's seat is marked as
            // owner too, which needs player to have been set by an earlier message.
            if (_checkIsPlayerSelf(ansPBInfo.playerName, ansPBInfo.playerID))
            {
                ship.shipElements.clickBox.enabled = false;
                player = ship;
                observer = ship;
                ship.isPlayer = true;
                ship.isOwner = true;
            }
            else if (player != null && ansPBInfo.ownerSeatID == player.seatID)
            {
                ship.isOwner = true;
            }
            progess++;
            // The ship stays inactive until CalculateDisplacement activates it at the end of
            // setup.
            ship.gameObject.SetActive(false);
            progess++;
            // Setup order matters: armor first because displacement reads it, then guns so
            // displacement can weigh and enable them, then position, then displacement, which
            // marks the ship ready.
            ReceiveShipArmorNew(ansPBInfo.seatID, ansPBInfo.shipInfo.deckArmorF, ansPBInfo.shipInfo.deckArmorM,
                ansPBInfo.shipInfo.deckArmorR, ansPBInfo.shipInfo.beltArmorF, ansPBInfo.shipInfo.beltArmorM, ansPBInfo.shipInfo.beltArmorR);
            progess++;
            // gunInfo[i] and fireGunInfos[i] are paired by index: gunInfo gives slot, gun number
            // and maximum ammo, fireGunInfos gives current ammo and the ammo set in use.
            for (int i = 0; i < ansPBInfo.gunInfo.Count; i++)
            {
                CreateGunSet(ansPBInfo.seatID, ansPBInfo.gunInfo[i].setsID, ansPBInfo.gunInfo[i].gunNum,
                    ansPBInfo.gunInfo[i].bulletA, ansPBInfo.gunInfo[i].bulletB,
                    ansPBInfo.fireGunInfos[i].bulletA, ansPBInfo.fireGunInfos[i].bulletB, ansPBInfo.fireGunInfos[i].ammoSetUsing);
            }
            progess++;
            ReceivePlayerPositionNew(ansPBInfo.seatID, string.Empty, string.Empty, 0, ansPBInfo.syncInfo.positionInfo.posX,
                ansPBInfo.syncInfo.positionInfo.posY, ansPBInfo.syncInfo.positionInfo.posZ, ansPBInfo.syncInfo.positionInfo.rotY);
            progess++;
            // partHP carries nine part values in order deck 0 to 2, left belt 0 to 2, right belt 0
            // to 2; shipHP[0] is the hull HP.
            CalculateDisplacement(ansPBInfo.seatID, ansPBInfo.partHP[0], ansPBInfo.partHP[1], ansPBInfo.partHP[2],
                ansPBInfo.partHP[3], ansPBInfo.partHP[4], ansPBInfo.partHP[5],
                ansPBInfo.partHP[6], ansPBInfo.partHP[7], ansPBInfo.partHP[8], ansPBInfo.shipHP[0]);
            progess++;

            // A ship that joins already sunk is sunk at once with the given respawn time.
            bool isSunk = new GamePlayUtility.BitFlagObject(ansPBInfo.status).GetBitStatus((int)DEF_SHIP_STATUS.SUNK);
            if (isSunk)
            {
                _DoShipSunk(ansPBInfo.seatID, ansPBInfo.respawnTime);
            }
            progess++;

            // Every ship except the local player's is registered as a lockable target.
            if (player != ship)
                TargetingSystem.RegistLockableTarget(ship);

            progess++;
            if (_checkIsPlayerSelf(ansPBInfo.playerName, ansPBInfo.playerID))
            {
                UIManager.ins.GetCompByName<ArmorSystem>("ArmorSystem").RefreshAromr();
            }

            progess++;
            bool isCal = ship.shipStatusBitFlag.GetBitStatus((int)DEF_SHIP_STATUS.IS_CAL);
            progess++;
            // In missions, each matching stage config adds maxHp * (HpRate - 1) - 1 to MaxHP,
            // truncated to int; for maxHp 1000 and HpRate 1.5 that adds 499.
            if (isCal && DataType.BattleType.MISSION == (DataType.BattleType)Wars_Values.CombatData.battleType)
            {
                var missionCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromMultipleDic<NorneDor.WarsMissionStageCfg>(
                    NorneDor.CfgType.WarsMissionStage, Wars_Values.CombatData.MissionID);
                for (int i = 0; i < missionCfg.Count; i++)
                {
                    if (missionCfg[i].ID == Wars_Values.CombatData.MissionID && missionCfg[i].StageID == Wars_Values.CombatData.Match)
                    {
                        ship.MaxHP += (int)(ship.shipData.maxHp * (missionCfg[i].HpRate - 1)) - 1;
                    }
                }
            }
            progess++;
            #region 接收船的负面BUFF
            // Fires shown before this message are stopped and the listed debuffs are then applied
            // afresh.
            if (ansPBInfo.debuffInfo != null && ansPBInfo.debuffInfo.Count > 0)
            {
                for (int i = 0; i < ship.shipElements.ShipFire.Length; i++)
                {
                    ship.shipElements.ShipFire[i].GetComponent<OnShipParticle>().Stop();
                }
                for (int i = 0; i < ansPBInfo.debuffInfo.Count; i++)
                {
                    DoShipDebuff(ship, ansPBInfo.debuffInfo[i]);
                }
            }
            progess++;
            #endregion
            ship.ResetShipStatus();
            ship.FloodingDamage = ansPBInfo.floodingHP;

            #region 在船的身上复制上进水的特效
            if (ansPBInfo.floodingPartList != null && ansPBInfo.floodingPartList.Count > 0)
            {
                for (int i = 0; i < ansPBInfo.floodingPartList.Count; i++)
                {
                    DoFloodingEffect(ship, ansPBInfo.floodingPartList[i]);
                }
            }
            progess++;
            #endregion
            // Acknowledges this seat to the server once its ship has been fully set up.
            _requestReceiveOtherInfoOk(ansPBInfo.seatID);

            progess++;
            #region (C-S)需要同步位置信息的船
            if (_needSync && ship.isOwner)
                syncShips.Add(ship);
            #endregion

            progess++;
            #region 需要发送同步位置信息的船
            // The first time a ship arrives that belongs to neither the player nor the player's
            // fleet, or any time in OCCUPY mode, syncing turns on and every known ship is added to
            // syncShips. After that, the isOwner check above adds new owned ships.
            if (!_needSync)
            {
                // The first case needs player to be set already, so a ship arriving before the
                // local player's own does not switch syncing on by this test.
                if ((player != null && ship.playerID != player.playerID && ship.ownerSeatID != player.seatID) ||
                    Wars_Values.CombatData.battleType == (Int32)DataType.BattleType.OCCUPY)
                {
                    if (syncShips == null)
                    {
                        syncShips = new List<Wars_ShipLocalValue>(0);
                    }
                    if (!_needSync)
                    {
                        // Every known ship is added, owned or not; SynWithServer's isOwner check
                        // skips the ones this client does not own.
                        foreach (var item in playerObj.Values)
                        {
                            syncShips.Add(item);
                        }
                    }
                    this._needSync = true;
                }
            }
            #endregion
            progess++;
            // m_AllShipsList keeps one entry per playerID: an older entry for the same player is
            // removed before the new ship is appended.
            for (int i = 0; i < m_AllShipsList.Count; i++)
            {
                if (m_AllShipsList[i].playerID == ship.playerID)
                {
                    m_AllShipsList.RemoveAt(i);
                    break;
                }
            }
            progess++;
            m_AllShipsList.Add(ship);
            progess++;
            #region 战场准备好并是占领玩法时，支持加入正在发生的战斗
            if (Wars_Values.CombatData.battleType == (Int32)DataType.BattleType.OCCUPY)
            {
                // In OCCUPY battles the same message is raised again through EventClass for other
                // listeners, and a player who is currently sunk gets the ship-switch panel.
                EventClass.TriggerEvent<SessionData>(SToCEventCode.REQ_PLAYER_BATTLE_INFO, sd);
                // NFLSceneManager.player为null时说明战斗还没开始
                if (NFLSceneManager.player != null && NFLSceneManager.player.sunk)
                {
                    BattleCamera._ins.ShowCutShipPanel();
                }
            }
            #endregion
            progess++;
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// Creates to create ship.
    /// </summary>
    /// <param name="ship">Ship index.</param>
    /// <param name="displacement">Displacement.</param>
    /// <param name="team">Team.</param>
    /// <param name="playerName">Player name.</param>
    /// <param name="camouflage">Camouflage.</param>
    /// <param name="seatID">Seat I.</param>
    /// <param name="tagName">Tag name.</param>
    /// <param name="onwerSeatID">Onwer seat I.</param>
    /// <param name="randamID">Randam I.</param>
    /// <param name="status">Status.</param>
    /// <param name="playerID">Player I.</param>
    private Wars_ShipLocalValue CreateWarship(int ship, int displacement, int team,
        string playerName, int camouflage, int seatID, string tagName, int onwerSeatID, int randamID, int status, int playerID, int FlagID,int originTeamID
        )
    {
        // A ship class index at or past the known count falls back to class 0.
        if (ship >= Wars_Values.CheckShipInfoLength())
        {
            ship = 0;
        }
        #region 创建船
        Wars_ObjectData data = Wars_Values.ShipInfo(ship);
        GameObject gameObj = Wars_Values.LoadObject(LoadAssetType.objects, data.objectPath) as GameObject;
        // 船本体初始化
        Wars_ShipLocalValue value = gameObj.GetComponent<Wars_ShipLocalValue>();
        // The loaded object may already carry Wars_ShipLocalValue; only when it does not are the
        // component and its ShipElements reference added.
        if (value == null)
        {
            value = gameObj.AddComponent<Wars_ShipLocalValue>();
            value.shipElements = gameObj.GetComponent<ShipElements>();
        }

        #region 各个船的数据 -- 2015/08/03 
        ShipElements shipElement = value.shipElements;
        // A non-negative camouflage picks the first WarsAppearance entry for this class with that
        // AppearanceID: its hull material replaces every ShipRenderers material when any exist,
        // while the DetailsPath and FCSpath materials apply only when their path is not "null".
        if (camouflage >= 0 && shipElement != null)
        {
            List<NorneDor.WarsAppearanceCfg> appearanceCfgs = Singleton<NorneDor.CfgMgr>.Instance.GetFromMultipleDic<NorneDor.WarsAppearanceCfg>(
                NorneDor.CfgType.WarsAppearance, ship);
            if (appearanceCfgs != null)
            {
                for (int i = 0; i < appearanceCfgs.Count; ++i)
                {
                    if (appearanceCfgs[i].AppearanceID == camouflage)
                    {
                        Material mat = null;
                        if (shipElement.ShipRenderers != null && shipElement.ShipRenderers.Length > 0)
                        {
                            mat = Wars_Values.ab_handler.LoadObject(LoadAssetType.icons, appearanceCfgs[i].AppearancePath, false) as Material;
                            for (int k = 0; k < shipElement.ShipRenderers.Length; k++)
                            {
                                if (shipElement.ShipRenderers[k] != null)
                                {
                                    shipElement.ShipRenderers[k].sharedMaterial = mat;
                                }
                            }
                        }

                        if (!appearanceCfgs[i].DetailsPath.Equals("null") && shipElement.Details_Renderers != null && shipElement.Details_Renderers.Length > 0)
                        {
                            mat = Wars_Values.ab_handler.LoadObject(LoadAssetType.effects, appearanceCfgs[i].DetailsPath, false) as Material;
                            for (int k = 0; k < shipElement.Details_Renderers.Length; k++)
                            {
                                if (shipElement.Details_Renderers[k] != null)
                                {
                                    shipElement.Details_Renderers[k].sharedMaterial = mat;
                                }
                            }
                        }
                        if (!appearanceCfgs[i].FCSpath.Equals("null") && shipElement.FSC_Renderers != null && shipElement.FSC_Renderers.Length > 0)
                        {
                            mat = Wars_Values.ab_handler.LoadObject(LoadAssetType.effects, appearanceCfgs[i].FCSpath, false) as Material;
                            for (int k = 0; k < shipElement.FSC_Renderers.Length; k++)
                            {
                                if (shipElement.FSC_Renderers[k] != null && shipElement.FSC_Renderers[k] != null)
                                {
                                    shipElement.FSC_Renderers[k].sharedMaterial = mat;
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }
        #endregion

        value.playerID = playerID;
        value.shipData = data;
        value.seatID = seatID;
        value.ownerSeatID = onwerSeatID;
        gameObj.name = playerName;
        value.camouflage = camouflage;
        value.FlagID = FlagID;
        value.originTeamID = originTeamID;

        // A new Rigidbody takes its drag and angular drag from the class data; its mass is set
        // later in CalculateDisplacement.
        Rigidbody rigidbody = gameObj.AddComponent<Rigidbody>();
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.angularDrag = data.shipData[0].turningDrag;
        rigidbody.drag = data.shipData[0].movingDrag;
        // The status bit flags are created once and reused with the new value on later calls.
        if (value.shipStatusBitFlag == null)
        {
            value.shipStatusBitFlag = new GamePlayUtility.BitFlagObject(status);
        }
        else
        {
            value.shipStatusBitFlag.BitFlagValue = status;
        }

        gameObj.AddComponent<Wars_ShipManager>().InitializeShip(value, rigidbody);
        value.ApplyLocalValue(Wars_Values.ShipInfo(ship), 0, team, this.transform, true);
        gameObj.layer = Wars_Values.tabLayer;
        // Hides the click box when both ID and name match the local account;
        // _receivePlayerBattleInfo also disables it by ID alone.
        if (value.playerID == Wars_Values.p_data.id && value.gameObject.name == Wars_Values.p_data.playerName)
        {
            value.shipElements.clickBox.enabled = false;
        }
        #endregion

        return value;
    }

    private void ReceiveShipArmorNew(int viewID, int deckF, int deckM, int deckR, int beltF, int beltM, int beltR)
    {
        // The ArmorBuffer is only a carrier here: armor is applied at once and nothing is queued
        // in armBuffer.
        ArmorBuffer buffers = new ArmorBuffer(viewID, deckF, deckM, deckR, beltF, beltM, beltR);
        AssignArmorToShip(buffers);
    }

    private void ReceiveGunsSetNew(Int32 gun, Int32 sets, Int32 viewID, Int32 typeA, Int32 bulletA, Int32 typeB, Int32 bulletB)
    {
        GunsBuffer buffers = new GunsBuffer(gun, sets, viewID, typeA, bulletA, typeB, bulletB);
    }
    /// <summary>
    /// Receives the player position.
    /// </summary>
    /// <param name="viewID">View I.</param>
    /// <param name="name">Name.</param>
    /// <param name="squad">Squad.</param>
    /// <param name="level">Level.</param>
    /// <param name="posx">Posx.</param>
    /// <param name="posy">Posy.</param>
    /// <param name="posz">Posz.</param>
    /// <param name="y">The y coordinate.</param>
    private void ReceivePlayerPositionNew(Int32 viewID, String name, String squad, Int32 level, Single posx, Single posy, Single posz, Single y)
    {
        ShipBuffer buffers = new ShipBuffer(viewID, name, squad, level, new Vector3(posx, posy, posz), y);
        AssignDataToShip(buffers);
    }


    /// <summary>
    /// Events the ans player battle info error.
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receivePlayerBattleInfoError(SessionData sd)
    {
        DebugHandler.LogError("2404 Wars_SceneManage._receivePlayerBattleInfoError");
        MsgClass.ErrorMes errMsg = sd.getData<MsgClass.ErrorMes>();
        // A failed battle-info request discards the whole start record for the current battle.
        ReceiveDataHandler.battleStartInfoDic.Remove(ReceiveDataHandler.currentBattleID);
    }
    #endregion

    #region 告知服务器战场场景已准备好
    /// <summary>
    /// 请求战场准备完毕的确认
    /// </summary>
    private void _requestBattleReady()
    {
        try
        {
            object msg = new MsgClass.Req_BattleReady();
            NetManager.Send(msg, CToSEventCode.HANDLE_BATTLE_READY);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    #endregion

    #region 告知服务器客户端收到了简易船加船前的数据
    private void _requestReceiveOtherInfoOk(int seatID)
    {
        try
        {
            MsgClass.Req_ReceiveOtherInfoOk req = new MsgClass.Req_ReceiveOtherInfoOk();
            req.targetSeatID = seatID;
            NetManager.Send(req, CToSEventCode.HANDLE_RECEIVE_OTHER_INFO_OK);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    #endregion

    #region 请求开火
    /// <summary>
    /// 请求开火消息的发送.
    /// </summary>
    /// <param name="gunSetID">Gun set I.</param>
    /// <param name="barrelID">Barrel I.</param>
    /// <param name="pos">Position.</param>
    /// <param name="dir">Dir.</param>
    /// <param name="shooterSeatID">Shooter seat I.</param>
    public override void PlayerFireGun(int gunSetID, int barrelID, Vector3 pos, Vector3 dir, int shooterSeatID)
    {
        try
        {
            // Only the request is built and sent here; the shot in this class is played from
            // _receivePlayerFireGun.
            MsgClass.Req_PlayerFireGun reqPFG = new MsgClass.Req_PlayerFireGun();
            reqPFG.gunSetID = gunSetID;
            reqPFG.barrelID = barrelID;
            reqPFG.firePos = new MsgClass.FirePosition();
            reqPFG.firePos.dirX = dir.x;
            reqPFG.firePos.dirY = dir.y;
            reqPFG.firePos.dirZ = dir.z;
            reqPFG.firePos.posX = pos.x;
            reqPFG.firePos.posY = pos.y;
            reqPFG.firePos.posZ = pos.z;
            reqPFG.shooterSeatID = shooterSeatID;
            NetManager.Send(reqPFG, CToSEventCode.HANDLE_PLAYER_FIRE_GUN);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    #endregion

    #region 收到命中消息
    /// <summary>
    /// Receives the confirm hit.
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receiveConfirmHit(SessionData sd)
    {
        MsgClass.Ans_ConfirmHit ach = sd.getData(typeof(MsgClass.Ans_ConfirmHit)) as MsgClass.Ans_ConfirmHit;
        if (ach == null)
        {
            DebugHandler.LogError("the ConfirmHit data is null!!");
            return;
        }

        // Both seats are looked up directly, so they must be registered. The target takes the nine
        // part values and hull HP and recalculates its power; the local player's ship flashes red
        // when hit and the local shooter gets a hit message.
        var dic = playerObj;
        Wars_ShipLocalValue targetShip = dic[ach.targetSeatID];
        Wars_ShipLocalValue shooterShio = dic[ach.shooterSeatID];
        targetShip.deck[0] = ach.partHP[0];
        targetShip.deck[1] = ach.partHP[1];
        targetShip.deck[2] = ach.partHP[2];
        targetShip.beltLeft[0] = ach.partHP[3];
        targetShip.beltLeft[1] = ach.partHP[4];
        targetShip.beltLeft[2] = ach.partHP[5];
        targetShip.beltRight[0] = ach.partHP[6];
        targetShip.beltRight[1] = ach.partHP[7];
        targetShip.beltRight[2] = ach.partHP[8];
        targetShip.hp = ach.shipHP[0];

        targetShip.GetComponent<Wars_ShipManager>().CalMaxPower();
        if (_checkIsPlayerSelf(targetShip.gameObject.name, targetShip.playerID))
        {
            UITween.ins.ShowA(FlashRedUI, 1, 0, this.FlashRedTime, null);
        }

        if (_checkIsPlayerSelf(shooterShio.gameObject.name, shooterShio.playerID))
        {
            KillMessage.Instance.SetHitMsg(HitMsg, KillMessageSlot.HitType.Normal);
        }
    }
    #endregion

    #region 收到船沉下海的消息
    /// <summary>
    /// Receives the wreck.
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receiveWreck(SessionData sd)
    {
        // (C-S)接收船的沉没消息
        MsgClass.Ans_Wreck aww = sd.getData(typeof(MsgClass.Ans_Wreck)) as MsgClass.Ans_Wreck;
        if (aww == null)
        {
            DebugHandler.LogError("the Wreck data is null!!");
            return;
        }

        // _DoShipSunk runs first and returns early for a ship already sunk; the kill messages and
        // explosion below still run every time.
        _DoShipSunk(aww.wreckSeatID, aww.respawnTime);
        Wars_ShipLocalValue _ship = playerObj[aww.wreckSeatID];
        Wars_ShipLocalValue _ship_k = playerObj[aww.winSeatID];

        // When the sunk ship is the one being observed while the camera is zoomed in, the
        // telescope zoom is reset.
        if (observer != null && _ship.seatID == observer.seatID && BattleCamera._ins.IsCamtoNear)
        {
            TelescopeControl.SetTelescopeZoom();
        }

        // Kill feed: a loss on the local player's team shows the sunk ship's name with
        // BeKilledMsg, otherwise the winner's name with KillEnemyMsg; a local winner also gets the
        // kill prompt and sound.
        if (_ship.playerTeam == player.playerTeam)
        {
            KillMessage.Instance.SetKillMsg(_ship.gameObject.name, BeKilledMsg, KillMessage.CampType.Enemy);
        }
        else
        {
            KillMessage.Instance.SetKillMsg(_ship_k.gameObject.name, KillEnemyMsg, KillMessage.CampType.Friend);
        }

        if (_checkIsPlayerSelf(_ship_k.gameObject.name, _ship_k.playerID))
        {
            KillMessage.Instance.SetKillPrompt();
            SourceManager._instance.Play2DSound("Kill");
        }

        // ShipExplosion is activated for every wreck; its particle system plays for reason 2 or 3,
        // or for reason 1 with sub-reason 1, and any other reason leaves it active without
        // playing.
        if (_ship.shipElements.ShipExplosion != null)
        {
            _ship.shipElements.ShipExplosion.SetActive(true);
        }


        // reason : DEAD_REASON_ATTACK=2,  subReason : DEAD_SUB_DEFAULT=1,
        if (aww.wreckReason == 2)
        {
            if (_ship.shipElements.ShipExplosion != null)
            {
                _ship.shipElements.ShipExplosion.GetComponent<ParticleSystem>().Play();
            }
        }

        // reason : DEAD_REASON_DEVASTATE=3,  subReason : DEAD_SUB_DEFAULT=1,
        else if (aww.wreckReason == 3)
        {
            if (_ship.shipElements.ShipExplosion != null)
            {
                _ship.shipElements.ShipExplosion.GetComponent<ParticleSystem>().Play();
            }
        }
        // reason : DEAD_REASON_RAM=1,  subReason : DEAD_SUB_DEFAULT=1,
        else if (aww.wreckReason == 1)
        {
            if (aww.wreckSubReason == 1) //shooter sub reason
            {
                if (_ship.shipElements.ShipExplosion != null)
                {
                    _ship.shipElements.ShipExplosion.GetComponent<ParticleSystem>().Play();
                }
            }
        }
    }
    /// <summary>
    /// Dos the ship sunk.
    /// </summary>
    /// <param name="wreckSeatID">Wreck seat I.</param>
    /// <param name="respawnTime">Respawn time.</param>
    private void _DoShipSunk(int wreckSeatID, int respawnTime)
    {
        // Runs once per sinking because the sunk flag returns early on a second call; the ship
        // manager damages the sinking parts and its result decides whether a magazine explosion
        // plays.
        Wars_ShipLocalValue _ship = playerObj[wreckSeatID];
        if (_ship.sunk)
        {
            return;
        }
        _ship.sunk = true;
        Boolean playsound = _ship.GetComponent<Wars_ShipManager>().ShipSunkDamagePart();
        if (_checkIsPlayerSelf(_ship.gameObject.name, _ship.playerID))
        {
            SourceManager._instance.Play2DSound("Die");
            // The revive countdown is shown only for the local player and only when respawnTime is
            // positive.
            if (respawnTime > 0)
            {
                UIManager.ins.GetCompByName<ReviveTimePanel>("ReviveTimePanel").SetReviveTime(respawnTime);
            }
        }

        // The observed ship's HP display is zeroed 0.2 s later through a coroutine, which is
        // started only while this object is active.
        if (observer != null && _ship.seatID == observer.seatID && gameObject.activeSelf)
        {
            StartCoroutine(SetHpShowIszero());
        }
        //沉没时只有海上沉没才添加爆炸粒子(2016-06-21)
        if (playsound)
        {
            // Explosions play only while the ship is above y = -0.5. The first idle system in
            // meParts is moved onto the ship, tilted 270 degrees on x and played; when every one
            // is busy a new copy of magazineExplosion joins the pool.
            if (_ship.transform.position.y > -0.5f)
            {
                for (int i = 0; i < meParts.Count; i++)
                {
                    if (!meParts[i].isPlaying)
                    {
                        meParts[i].transform.parent = _ship.transform;
                        meParts[i].transform.localPosition = Vector3.zero;
                        meParts[i].transform.localEulerAngles = new Vector3(270, 0, 0);
                        _ship.GetComponent<Wars_ShipManager>().meParticle = meParts[i].transform;
                        meParts[i].Play();
                        return;
                    }
                }
                meParts.Add(Instantiate(magazineExplosion));
                meParts[meParts.Count - 1].transform.parent = _ship.transform;
                meParts[meParts.Count - 1].transform.localPosition = Vector3.zero;
                meParts[meParts.Count - 1].transform.localEulerAngles = new Vector3(270, 0, 0);
                _ship.GetComponent<Wars_ShipManager>().meParticle = meParts[meParts.Count - 1].transform;
                meParts[meParts.Count - 1].Play();
            }
        }
    }

    private IEnumerator SetHpShowIszero()
    {
        yield return new WaitForSeconds(0.2f);
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ChangeSunkHp);
    }
    #endregion
    #region 收到玩家船的开火消息
    /// <summary>
    /// Ans_s the player fire gun.
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receivePlayerFireGun(SessionData sd)
    {
        MsgClass.Ans_PlayerFireGun apg = sd.getData(typeof(MsgClass.Ans_PlayerFireGun)) as MsgClass.Ans_PlayerFireGun;
        if (apg == null)
        {
            DebugHandler.LogError("the Fire Gun data is null!!");
            return;
        }
        if (!playerObj.ContainsKey(apg.shooterSeatID))
        {
            return;
        }
        Wars_ShipLocalValue mShip = playerObj[apg.shooterSeatID];
        // Shots from the local player's own ship also notify WeaponControl for that gun set.
        if (mShip == player)
        {
            WeaponControl.ReceivePlayerFireGun(apg.gunSetID);
        }
        // The message's randomID reseeds the ship before the three GetRandomTable calls, and the
        // last argument is true only for the local player's ship.
        mShip.RandomID = apg.randomID;
        mShip.gunMounted[apg.gunSetID].gunObject.ShootGunsNet(apg.barrelID, apg.ammoSetUsing,
            new Vector3(apg.firePos.posX, apg.firePos.posY, apg.firePos.posZ),
            new Vector3(apg.firePos.dirX, apg.firePos.dirY, apg.firePos.dirZ),
            apg.hitID, GetRandomTable(ref mShip.RandomID), GetRandomTable(ref mShip.RandomID),
            GetRandomTable(ref mShip.RandomID), 0, mShip == player);
    }
    #endregion
    #region 收到战场结束的消息
    /// <summary>
    /// Receives the battle over.
    /// 收到战场结束消息
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receiveBattleOver(SessionData sd)
    {
        MsgClass.Ans_BattleOver apg = sd.getData(typeof(MsgClass.Ans_BattleOver)) as MsgClass.Ans_BattleOver;
        if (apg == null)
        {
            DebugHandler.LogError("the BattlerOver data is null");
            return;
        }
        // Stops the remaining-time display and revive UI, then finds the local player's start
        // record to compare its team with the winning team.
        UIManager.ins.GetCompByName<BattleRemainTime>("BattleRemainTime").m_IsBattleOver = true;
        UIManager.ins.GetCompByName<ReviveTimePanel>("ReviveTimePanel").CloseReviveUI();
        MsgClass.Ans_PlayerBattleInfo curPlayer =
            ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID]
                .psInfoList.Find(t => t.playerID == Wars_Values.p_data.id);
        if (curPlayer == null)
        {
            DebugHandler.LogError("错误:找不到本玩家的开始战斗数据");
        }

        bool isSuccess = (apg.winTeam == curPlayer.team);

        StartCoroutine(ShowBattleResultTips(isSuccess));

        MessageBox.GotoNext(MessageBoxType.GotoNextBattleStage);
        // The result tip appears after 3 s and the scene leaves for the menu after 6.5 s.
        Invoke("_battleOverLeave", 6.5f);
    }

    private IEnumerator ShowBattleResultTips(bool isSuccess)
    {
        yield return new WaitForSeconds(3f);
        UIManager.ins.GetCompByName<BattleResultTips>("BattleResultTips").Show(isSuccess);
    }
    #endregion
    /// <summary>
    /// Receivs the next stage.
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receiveNextStage(SessionData sd)
    {
        DebugHandler.Log("2410 Wars_SceneManage._receiveNextStage");
        // The dialog's OK sends 1 and its Cancel sends 0 through SendNextStageReq.
        MessageBox.Show(new MessageBoxInfo()
        {
            contentStrId = 1125,
            isShowCancel = true,
            okDelegate = OnNextStageConfirmed,
            cancelDelegate = OnNextStageCancel,
            type = MessageBoxType.GotoNextBattleStage
        });
    }

    /// <summary>
    /// 下一关询问框点击确定
    /// </summary>
    /// <returns></returns>
    private bool OnNextStageConfirmed()
    {
        SendNextStageReq(1);
        return true;
    }

    /// <summary>
    /// 缺省进下一关询问框点击取消
    /// </summary>
    private bool OnNextStageCancel()
    {
        SendNextStageReq(0);
        return true;
    }


    /// <summary>
    /// 是否进下一关
    /// </summary>
    /// <param name="next"></param>
    private void SendNextStageReq(int next)
    {
        try
        {
            MsgClass.Req_ConfirmNextStage req = new MsgClass.Req_ConfirmNextStage();
            req.isNextStage = next;
            NetManager.Send(req, CToSEventCode.HANDLE_CONFIRM_NEXT_STAGE);
            DebugHandler.Log("已发送玩家(队长)选择是否进入下一关请求--->2411");
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <summary>
    /// Battles the over leave.
    /// </summary>
    void _battleOverLeave()
    {
        // Called by name through Invoke in _receiveBattleOver, so renaming it breaks that call.
        MessageBox.GotoNext(MessageBoxType.ShowBattleResult);
        ChangeScenePanel.GoTo("Menu");
    }
    #region 战场爆炸和到达ay目标点的sendRequest
    public override void RequestConfirmHit(Int32 shooterSeatID, Int32 targetSeatID, Int32 hitPart, Int32 hitID)
    {
        try
        {
            // The confirm-hit result is handled by _receiveConfirmHit, which applies the HP
            // values.
            MsgClass.Req_ConfirmHit req = new MsgClass.Req_ConfirmHit();
            req.shooterSeatID = shooterSeatID;
            req.targetSeatID = targetSeatID;
            req.hitPart = hitPart;
            req.hitID = hitID;
            NetManager.Send(req, CToSEventCode.HANDLE_CONFIRM_HIT);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    #endregion
    #endregion

    #region 自身船只移动同步消息处理
    /// <summary>
    /// 发送自身改船只移动位置改变时的同步消息
    /// </summary>
    /// <param name="seatID"></param>
    /// <param name="posX"></param>
    /// <param name="posY"></param>
    /// <param name="posZ"></param>
    /// <param name="rotY"></param>
    private void SendReq_SyncPlayerInfo(int seatID, float posX, float posY, float posZ, float rotY, float s_ObjectSpeed,
        float s_ShootAngle, float s_TurnAngle, float s_FaceAngle)
    {
        MsgClass.Req_SyncPlayerInfo msg = new MsgClass.Req_SyncPlayerInfo();
        msg.syncSeatID = seatID;

        msg.syncInfo = new MsgClass.SyncInfo();
        msg.syncInfo.positionInfo = new MsgClass.PositionInfo();
        msg.syncInfo.positionInfo.posX = posX;
        msg.syncInfo.positionInfo.posY = posY;
        msg.syncInfo.positionInfo.posZ = posZ;
        msg.syncInfo.positionInfo.rotY = rotY;

        msg.syncInfo.controlInfo = new MsgClass.ControlInfo();
        msg.syncInfo.controlInfo.speed = s_ObjectSpeed;
        // shootAngle travels in the shootDis field and faceAngle in focus; _receiveSyncPlayerInfo
        // maps them back the same way.
        msg.syncInfo.controlInfo.shootDis = s_ShootAngle;
        msg.syncInfo.controlInfo.turn = s_TurnAngle;
        msg.syncInfo.controlInfo.focus = s_FaceAngle;

        NetManager.Send(msg, CToSEventCode.HANDLE_SYNC_PLAYER_INFO);
    }

    /// <summary>
    /// 收到被同步位置船只的信息
    /// </summary>
    /// <param name="sd"></param>
    private void _receiveSyncPlayerInfo(SessionData sd)
    {
        MsgClass.Ans_SyncPlayerInfo ans = sd.getData<MsgClass.Ans_SyncPlayerInfo>();
        if (ans != null)
        {
            //(C-S)被同步的船只信息
            Wars_ShipLocalValue targetShip = null;
            if (playerObj.ContainsKey(ans.syncSeatID))
            {
                targetShip = playerObj[ans.syncSeatID];
            }

            if (targetShip != null)
            {
                // Copies all control and position values and raises syncPosA; unlike the
                // OnSynchronization handlers, this path does no pCode ordering.
                targetShip.faceAngle = ans.syncInfo.controlInfo.focus;
                targetShip.shootAngle = ans.syncInfo.controlInfo.shootDis;
                targetShip.objectSpeed = ans.syncInfo.controlInfo.speed;
                targetShip.turnAngle = ans.syncInfo.controlInfo.turn;
                targetShip.posX = ans.syncInfo.positionInfo.posX;
                targetShip.posY = ans.syncInfo.positionInfo.posY;
                targetShip.posZ = ans.syncInfo.positionInfo.posZ;
                targetShip.rotY = ans.syncInfo.positionInfo.rotY;
                targetShip.syncPosA = true;
            }
            else
            {
                DebugHandler.Log("错误:没找到该船的localValue! (" + ans.syncSeatID + ")");
            }
        }
        else
        {
            DebugHandler.LogError("错误:接收到的同步信息为空!");
        }
    }
    /// <summary>
    /// 接收服务器下发的同步信息失败
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receiveSyncPlayerInfoError(SessionData sd)
    {
        DebugHandler.Log("2406 Wars_SceneManage._receiveSyncPlayerInfoError接收服务器下发的同步信息失败");
        MsgClass.ErrorMes ans = sd.getData<MsgClass.ErrorMes>();
        CommonFunc.Instance.ShowErrorMsgBox(ans.errorCode);
    }
    #endregion
    #region 气泡船只ReceivePlayer消息处理

    /// <summary>
    /// Receives the player respawn.
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receivePlayerRespawn(SessionData sd)
    {
        DebugHandler.Log("Wars_SceneManage._receivePlayerRespawn接收服务器下发的重生信息成功--->2419");
        MsgClass.Ans_PlayerRespawn data = sd.getData<MsgClass.Ans_PlayerRespawn>();

        // An unknown seat is logged and ignored.
        if (!playerObj.ContainsKey(data.seatID))
        {
            DebugHandler.Log("错误:Wars_SceneManage中的playerObj无" + data.seatID + "这项");
            return;
        }
        Wars_ShipLocalValue lv = this.playerObj[data.seatID];
        // Respawn UI is closed and buffs are cleared only for the local player.
        if (_checkIsPlayerSelf(lv.name, data.playerID))
        {
            UIManager.ins.GetCompByName<ReviveTimePanel>("ReviveTimePanel").CloseReviveUI();
            MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.Disablebuff);
        }

        lv.sunk = false;
        Transform trans = lv.transform;
        lv.shipElements.ShipExplosion.SetActive(false);
        // The ship is deactivated around the move and the ResetPosition call, then activated again
        // at the respawn point.
        trans.gameObject.SetActive(false);
        trans.position = new Vector3(data.syncInfo.positionInfo.posX, data.syncInfo.positionInfo.posY, data.syncInfo.positionInfo.posZ);
        trans.eulerAngles = new Vector3(0, data.syncInfo.positionInfo.rotY, 0);
        trans.GetComponent<Wars_ShipManager>().ResetPosition();
        trans.gameObject.SetActive(true);

        lv.focusAngle = data.syncInfo.controlInfo.focus;
        lv.shootAngle = data.syncInfo.controlInfo.shootDis;
        lv.objectSpeed = data.syncInfo.controlInfo.speed;
        lv.turnAngle = data.syncInfo.controlInfo.turn;
        // Mass returns to the stored displacement.
        lv.GetComponent<Rigidbody>().mass = lv.displacement;
        lv.ResetShipStatus();

        trans.GetComponent<Wars_ShipManager>().CloseShipDebuff();
        lv.hp = data.shipHP[0];
        trans.GetComponent<Wars_ShipManager>().CalMaxPower();

        // partHP is read as three deck values at 0 to 2, left belt at 3 to 5 and right belt at 6
        // to 8, with each array holding three entries.
        for (int i = 0; i < lv.deck.Length; i++)
        {
            lv.deck[i] = data.partHP[i];
        }
        for (int i = 0; i < lv.beltLeft.Length; i++)
        {
            lv.beltLeft[i] = data.partHP[3 + i];
        }
        for (int i = 0; i < lv.beltRight.Length; i++)
        {
            lv.beltRight[i] = data.partHP[6 + i];
        }

        // 重置火炮状态
        for (int j = 0; j < lv.gunMounted.Length; j++)
        {
            // Every mounted gun is refilled: all barrels reloaded, each reload timer set to
            // maxReload, both ammo counts set to their maximum, turret yaw reset to the stored gun
            // rotation and ammo set 0 selected.
            if (lv.gunMounted[j] != null)
            {
                lv.gunMounted[j].GetComponent<Wars_NavalGun>().reloaded = lv.gunMounted[j].gunData.barrelCount;
                for (int i = 0; i < lv.gunMounted[j].GetComponent<Wars_NavalGun>().reloadTimer.Length; i++)
                {
                    lv.gunMounted[j].GetComponent<Wars_NavalGun>().reloadTimer[i] = lv.gunMounted[j].gunData.maxReload;
                }
                lv.gunMounted[j].bullets[0] = lv.gunMounted[j].MaxBullets[0];
                lv.gunMounted[j].bullets[1] = lv.gunMounted[j].MaxBullets[1];
                lv.gunMounted[j].transform.localEulerAngles = new Vector3(0, lv.GunRot[j], 0);
                lv.gunMounted[j].UsingAmmoSet = 0;
            }
        }

        //调整observer为不跟随
        if (lv == player)
        {
            // The player's ship becomes the observer again, and the weapon UI resets its ammo type
            // and ammo count.
            observer = lv;
            WeaponControl.ResetAmmoType();
            WeaponControl.DisplayBulletCount();
        }
        UIManager.ins.GetCompByName<ArmorSystem>("ArmorSystem").RefreshAromr();

        if (_checkIsPlayerSelf(lv.name, data.playerID))
        {
            // The local player's respawned ship is given a target speed of 20.
            UIManager.ins.GetCompByName<SpeedControl>("SpeedControl").SetTargetSpeed(20f);
        }

    }

    /// <summary>
    /// Events the ans player respawn error.
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receivePlayerRespawnError(SessionData sd)
    {
        DebugHandler.Log("Wars_SceneManage._receivePlayerRespawnError接收服务器下发的重生信息失败--->2419");
        // When ShowErrorMsgBox returns true the error ends here; otherwise it is passed on through
        // EventClass.
        if (CommonFunc.Instance.ShowErrorMsgBox(sd))
        {
            return;
        }

        EventClass.TriggerErrorEvent(SToCEventCode.REQ_PLAYER_RESPAWN_RLT, sd);
    }
    #endregion

    #region 船只是否是本体
    /// <summary>
    /// Identifies the local player by ID alone and ignores dName; _checkIsPlayerSelf2 requires both
    /// the ID and a case-insensitive name match.
    /// </summary>
    private Boolean _checkIsPlayerSelf(String dName, Int32 id)
    {
        if (id == Wars_Values.p_data.id)
        {
            return true;
        }
        return false;
    }

    private Boolean _checkIsPlayerSelf2(String dName, Int32 id)
    {
        if (dName.ToLower() == Wars_Values.p_data.playerName.ToLower() && id == Wars_Values.p_data.id)
        {
            return true;
        }
        return false;
    }
    #endregion

    #region 玩家船只负面debuf
    /// <summary>
    /// 接收服务器下发的船负面ebuff的消息
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receivePlayerShipDebuff(SessionData sd)
    {
        DebugHandler.Log("Wars_SceneManage._receivePlayerShipOnFire接收服务器下发的重生信息成功--->2425");
        MsgClass.Ans_Debuff data = sd.getData<MsgClass.Ans_Debuff>();
        // Target and shooter must both be registered. The debuff is applied to the target, and a
        // local shooter gets an on-fire message for type 1 or a flooding message for type 2.
        if (!playerObj.ContainsKey(data.debuffInfo.targetSeatID))
        {
            DebugHandler.Log("错误:Wars_SceneManage中的playerObj无" + data.debuffInfo.targetSeatID + "这项");
            return;
        }

        if (!playerObj.ContainsKey(data.debuffInfo.shooterSeatID))
        {
            DebugHandler.Log("错误:Wars_SceneManage中的playerObj无" + data.debuffInfo.shooterSeatID + "这项");
            return;
        }

        Wars_ShipLocalValue lv = playerObj[data.debuffInfo.targetSeatID];
        DoShipDebuff(lv, data.debuffInfo);
        if (!playerObj.ContainsKey(data.debuffInfo.targetSeatID))
        {
            return;
        }

        Wars_ShipLocalValue shooter = playerObj[data.debuffInfo.shooterSeatID];
        if (data.debuffInfo.debuffType == 1)  // 起火消息
        {
            if (_checkIsPlayerSelf(shooter.name, shooter.playerID))
            {
                KillMessage.Instance.SetOnFireMsg(KillMessageSlot.HitType.OnFire);
            }
        }
        else if (data.debuffInfo.debuffType == 2) // 进水
        {
            if (_checkIsPlayerSelf(shooter.name, shooter.playerID))
            {
                KillMessage.Instance.SetFloodingMsg(KillMessageSlot.HitType.Flooding);
            }
        }
    }

    /// <summary>
    /// Dos the ship debuff.
    /// </summary>
    /// <param name="ship">Ship.</param>
    /// <param name="debuffInfo">Debuff info.</param>
    private void DoShipDebuff(Wars_ShipLocalValue ship, MsgClass.DebuffInfo debuffInfo)
    {
        // Type 1 sets the hit part on fire until endTime, type 2 floods it, and any other type
        // does nothing.
        if (debuffInfo.debuffType == 1) //这是一个起火消息  
        {
            ship.GetComponent<Wars_ShipManager>().SetShipOnFire(debuffInfo.hitPart, debuffInfo.endTime);
        }
        else if (debuffInfo.debuffType == 2) //这是一个进水的消息
        {
            DoFloodingEffect(ship, debuffInfo.hitPart);
        }
    }
    /// <summary>
    /// Dos the flooding effect.
    /// </summary>
    /// <param name="ship">Ship.</param>
    /// <param name="hitPart">船体的部位（起火或者进水）</param>
    void DoFloodingEffect(Wars_ShipLocalValue ship, int hitPart)
    {
        // Parts 3 to 8 each raise two of the six floatPower counters by one; for example part 6
        // raises counters 0 and 4. Any part above 2 also adds 2 to TorpHits, and parts 0 to 2
        // change nothing here.
        if (hitPart > 2)
        {
            ship.TorpHits += 2;
        }
        switch (hitPart)
        {
            case 3: //1号舱进水.
                {
                    ship.floatPower[0]++; ship.floatPower[1]++;
                    break;
                }
            case 4://2号舱进水.
                {
                    ship.floatPower[1]++; ship.floatPower[2]++;
                    break;
                }
            case 5://3号舱进水.
                {
                    ship.floatPower[2]++; ship.floatPower[3]++;
                    break;
                }
            case 6://4号舱进水.
                {
                    ship.floatPower[0]++; ship.floatPower[4]++;
                    break;
                }
            case 7://5号舱进水.
                {
                    ship.floatPower[4]++; ship.floatPower[5] += 1;
                    break;
                }
            case 8://6号舱进水.
                {
                    ship.floatPower[3]++; ship.floatPower[5] += 1;
                    break;
                }
        }
    }
    #endregion

    #region 船只的hp变化
    /// <summary>
    /// 接收服务器下发的船只HP变化的消息
    /// </summary>
    /// <param name="sd">Sd.</param>
    private void _receivePlayerShipHPChange(SessionData sd)
    {
        DebugHandler.Log("Wars_SceneManage._receivePlayerShipOnFire接收服务器下发的重生信息成功--->2426");
        MsgClass.Ans_ShipHPChange data = sd.getData<MsgClass.Ans_ShipHPChange>();
        if (data == null)
        {
            DebugHandler.LogError("the ShipHPChange data is null!!");
            return;
        }

        if (!playerObj.ContainsKey(data.seatID))
        {
            DebugHandler.LogError("2426 : the seatID is null!!");
            return;
        }

        Wars_ShipLocalValue lv = playerObj[data.seatID];
        // Hull HP is always updated, part HP only when at least nine values arrive, and a change
        // with debuffType 2 also adds changeHP to FloodingDamage.
        lv.hp = data.shipHP[0];
        if (data.partHP != null && data.partHP.Count >= 9)
        {
            lv.deck[0] = data.partHP[0];
            lv.deck[1] = data.partHP[1];
            lv.deck[2] = data.partHP[2];
            lv.beltLeft[0] = data.partHP[3];
            lv.beltLeft[1] = data.partHP[4];
            lv.beltLeft[2] = data.partHP[5];
            lv.beltRight[0] = data.partHP[6];
            lv.beltRight[1] = data.partHP[7];
            lv.beltRight[2] = data.partHP[8];
        }
        if (data.debuffType == 2)
        {
            lv.FloodingDamage += data.changeHP;
        }
    }
    #endregion

    #region 与船只碰撞的接口
    /// <summary>
    /// 检测到船钻
    /// </summary>
    /// <param name="s">S.</param>
    /// <param name="p">P.</param>
    /// <param name="s_hitpart">S_hitpart.</param>
    /// <param name="p_hitpart">P_hitpart.</param>
    public static void ShipCollisionDetected(Wars_ShipLocalValue s, Wars_ShipLocalValue p, Int32 s_hitpart, Int32 p_hitpart)
    {
        // Static entry for collision code; does nothing without a live scene or TimeSystem. Each
        // seat pair is reported at most once per 20 in GetServerTime's units, with the lower seat
        // as shooter and the higher as target whichever ship detected it, and speeds are included
        // only while position sync is off.
        if (_ins == null)
            return;

        if (MonoSingleton<TimeSystem>.Instance == null)
        {
            return;
        }

        // Seats 7 and 3 give key "3-7" whichever ship is s, and the request then names 3 as
        // shooter and 7 as target.
        string key = (s.seatID < p.seatID ? s.seatID.ToString() : p.seatID.ToString()) + "-" + (s.seatID > p.seatID ? s.seatID.ToString() : p.seatID.ToString());
        if (_ins.ShipCollisionTime.ContainsKey(key))
        {
            // A repeat within 20 keeps the old timestamp and sends nothing; a later one records
            // the new time and sends.
            if ((_ins.ShipCollisionTime[key]) + 20 < MonoSingleton<TimeSystem>.Instance.GetServerTime())
            {
                _ins.ShipCollisionTime[key] = MonoSingleton<TimeSystem>.Instance.GetServerTime();
            }
            else
            {
                return;
            }
        }
        else
        {
            _ins.ShipCollisionTime.Add(key, MonoSingleton<TimeSystem>.Instance.GetServerTime());
        }

        MsgClass.Req_Collide req = new MsgClass.Req_Collide();
        req.shooterSeatID = s.seatID < p.seatID ? s.seatID : p.seatID;
        req.targetSeatID = s.seatID > p.seatID ? s.seatID : p.seatID;
        req.shooterPartID = s_hitpart;
        req.targetPartID = p_hitpart;
        if (!_ins._needSync)
        {
            req.shooterSpeed = s.seatID < p.seatID ? s.trueSpeed : p.trueSpeed;
            req.targetSpeed = s.seatID > p.seatID ? s.trueSpeed : p.trueSpeed;
        }
        NetManager.Send(req, CToSEventCode.HANDLE_SHIP_COLLISION);
    }
    /// <summary>
    /// 接收服务器下发的船只碰撞的消息
    /// </summary>
    /// <param name="sd">Sd.</param>
    public void _receiveOnShipCollided(SessionData sd)
    {
        DebugHandler.Log("Wars_SceneManage._receiveOnShipCollided接收服务器下发的重生信息成功--->2427");

        MsgClass.Ans_Collide ans = sd.getData<MsgClass.Ans_Collide>();

        if (ans == null)
        {
            DebugHandler.LogError("the _receiveOnShipCollided data is null!!");
            return;
        }

        // Each collide entry lowers the matching ship's hp by changeHP; unknown seats are skipped,
        // and the armor UI refreshes when the observed ship is the one hit.
        for (int i = 0; i < ans.collideInfo.Count; i++)
        {
            //只涉及到血量的改变
            if (playerObj.ContainsKey(ans.collideInfo[i].seatID))
            {
                // 该GameObject的EndPlay状态不设置，血量始终设置
                playerObj[ans.collideInfo[i].seatID].hp -= ans.collideInfo[i].changeHP;

                _tmpBattleStatus.hp = playerObj[ans.collideInfo[i].seatID].hp;
                if (NFLSceneManager.observer != null && NFLSceneManager.observer.seatID == ans.collideInfo[i].seatID)
                {
                    ArmorSystem.UpdateArmorSystem();
                }
            }
        }
    }
    #endregion

    #region 战场占领相关
    private void IsCurPlayerOrAIsOccupy()
    {
        // Runs only in OCCUPY battles with a player. The player's own ship, if afloat and allowed
        // by JudgeShipIsNeedSendOccupy, is tested under its seat from the start record; then every
        // afloat ship the player owns but does not sail itself is tested under its own seat.
        if (NFLSceneManager.player == null)
            return;
        if (Wars_Values.CombatData.battleType != (int)DataType.BattleType.OCCUPY)
            return;

        var id = Wars_Values.CombatData.BattleSceneID;
        // 先计算主角的相关数据
        NorneDor.WarsCapturePointCfg pointCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsCapturePointCfg>(
            NorneDor.CfgType.WarsCapturePoint,id);

        if (!NFLSceneManager.player.sunk && JudgeShipIsNeedSendOccupy(NFLSceneManager.player))
        {
            int mSeatID = 0;
            // When the start record for this battle is missing the error is logged and seat 0 is
            // used in the report.
            if (ReceiveDataHandler.battleStartInfoDic.ContainsKey(Wars_Values.CombatData.battleID))
            {
                mSeatID = ReceiveDataHandler.battleStartInfoDic[Wars_Values.CombatData.battleID].psInfoList.Find(
                    t => t.playerID == NFLSceneManager.player.playerID).seatID;
            }
            else
            {
                DebugHandler.LogError("错误:ReceiveDataHandler.battleStartInfoDic中找不到对应的Wars_Values.CombatData.battleID项");
            }
            IsInOccupyRegion(NFLSceneManager.player.transform, pointCfg, mSeatID);
        }

        for (int i = 0; i < m_AllShipsList.Count; i++)
        {
            if (!m_AllShipsList[i].sunk && m_AllShipsList[i].ownerSeatID != m_AllShipsList[i].seatID &&
                m_AllShipsList[i].playerID != NFLSceneManager.player.playerID &&
                m_AllShipsList[i].ownerSeatID == NFLSceneManager.player.seatID &&
               JudgeShipIsNeedSendOccupy(m_AllShipsList[i]))
            {
                IsInOccupyRegion(m_AllShipsList[i].transform, pointCfg, m_AllShipsList[i].seatID);
            }
        }
    }

    /// <summary>
    /// 判断船是否进行发送占领的计算处理.
    /// </summary>
    /// <returns><c>true</c>, if ship is need send occupy was judgeed, <c>false</c> otherwise.</returns>
    /// <param name="shipInfo">Ship info.</param>
    private bool JudgeShipIsNeedSendOccupy(Wars_ShipLocalValue shipInfo)
    {
        // Send when there is no occupy info yet or holdTeam is -1; when the ship's own team holds
        // the point, only while timeFlag is 2; when the other team holds it, only while timeFlag
        // is 1. For example holdTeam 1, ship team 0 and timeFlag 1 sends.
        bool isSend = false;
        if (Wars_Values.p_data.occupyPvpInfo == null)
        {
            isSend = true;
        }
        else if (Wars_Values.p_data.occupyPvpInfo.holdTeam == -1)
        {
            isSend = true;
        }
        else if (Wars_Values.p_data.occupyPvpInfo.holdTeam == shipInfo.playerTeam)
        {
            if (Wars_Values.p_data.occupyPvpInfo.timeFlag == 2)
            {
                isSend = true;
            }
        }
        else //占领点被对方占领
        {
            if (Wars_Values.p_data.occupyPvpInfo.timeFlag == 1)
            {
                isSend = true;
            }
        }
        return isSend;
    }

    private float m_CurOccupyTime = 0;					///< 发送占领的包数据依据的时间 
    private float MOccupyPerTime = 0.5f;				///< 每隔0.5s的数据进行判定是否发送

    private void IsInOccupyRegion(Transform shipTrans, NorneDor.WarsCapturePointCfg pointCfg, int seatID)
    {
        // Uses horizontal distance only, on x and z, compared as squares: with radius 50, a ship
        // 30 east and 40 north is at 2500, which is not below 2500, so nothing is sent.
        var p = new Vector2(shipTrans.position.x - pointCfg.Position.x, shipTrans.position.z - pointCfg.Position.z);
        if (p.x * p.x + p.y * p.y < pointCfg.Radius * pointCfg.Radius)
        {
            MsgClass.Req_HoldCapturePoint msg = new MsgClass.Req_HoldCapturePoint();
            msg.pointID = pointCfg.PointID;
            msg.seatID = seatID;

            NetManager.Send(msg, CToSEventCode.HANDLE_HOLD_CAPTURE_POINT);
            DebugHandler.Log("已发送进入占领点通知:" + shipTrans.position);
        }
    }
    #endregion

    #region  buffer
    /// <summary>
    /// Guns buffer.
    /// </summary>
    [System.Serializable]
    public class GunsBuffer
    {
        public Int32 gun;
        public Int32 sets;
        public Int32 viewID;
        public Int32 typeA;
        public Int32 typeB;
        public Int32 bulletA;
        public Int32 bulletB;
        /// <summary>
        /// pn is stored as viewID.
        /// </summary>
        public GunsBuffer(Int32 gun, Int32 sets, Int32 pn, Int32 typeA, Int32 bulletA, Int32 typeB, Int32 bulletB)
        {
            this.gun = gun;
            this.sets = sets;
            this.viewID = pn;
            this.typeA = typeA;
            this.bulletA = bulletA;
            this.typeB = typeB;
            this.bulletB = bulletB;
        }
    }
    /// <summary>
    /// Armor buffer.
    /// </summary>
    [System.Serializable]
    public class ArmorBuffer
    {
        public Int32 viewID;
        public Int32 deckF;
        public Int32 deckM;
        public Int32 deckR;
        public Int32 beltF;
        public Int32 beltM;
        public Int32 beltR;
        /// <summary>
        /// pn is stored as viewID, which AssignArmorToShip uses as the playerObj seat key; the six
        /// values are three deck and three belt armor values.
        /// </summary>
        public ArmorBuffer(Int32 pn, Int32 df, Int32 dm, Int32 dr, Int32 bf, Int32 bm, Int32 br)
        {
            this.viewID = pn;
            this.deckF = df;
            this.deckM = dm;
            this.deckR = dr;
            this.beltF = bf;
            this.beltM = bm;
            this.beltR = br;
        }
    }
    /// <summary>
    /// Ship buffer.
    /// </summary>
    [System.Serializable]
    public class ShipBuffer
    {
        public Int32 viewID;
        public String shipName;
        public String squad;
        public Int32 level;
        public Vector3 pos;
        public Single rot;
        /// <summary>
        /// pn becomes viewID, df becomes pos and dm becomes rot, the yaw AssignDataToShip applies.
        /// </summary>
        public ShipBuffer(Int32 pn, String name, String sq, Int32 level, Vector3 df, Single dm)
        {
            this.viewID = pn;
            this.shipName = name;
            this.squad = sq;
            this.level = level;
            this.pos = df;
            this.rot = dm;
        }
    }
    /// <summary>
    /// Battle status.
    /// </summary>
    [System.Serializable]
    public class BattleStatus
    {
        /// <summary>
        /// Part values are stored as Single though the constructor takes Int32; ApplyStatusToShip
        /// copies them onto the ship's part arrays.
        /// </summary>
        public Single deckf;
        public Single deckm;
        public Single deckr;
        public Single blf;
        public Single blm;
        public Single blr;
        public Single brf;
        public Single brm;
        public Single brr;
        public Int32 hp;
        public Int32 s;
        public Int32 p;
        /// <summary>
        /// The empty constructor serves the scratch instance _tmpBattleStatus.
        /// </summary>
        public BattleStatus()
        {
        }
        public BattleStatus(Int32 deckf, Int32 deckm, Int32 deckr, Int32 blf, Int32 blm, Int32 blr, Int32 brf, Int32 brm, Int32 brr, Int32 hp, Int32 s, Int32 p)
        {
            this.deckf = deckf;
            this.deckm = deckm;
            this.deckr = deckr;
            this.blf = blf;
            this.blm = blm;
            this.blr = blr;
            this.brf = brf;
            this.brm = brm;
            this.brr = brr;
            this.hp = hp;
            this.s = s;
            this.p = p;
        }
    }
    #endregion
}
