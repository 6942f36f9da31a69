/*
 * Shows the current ship's weapon mounts as floating labels over an overhead camera view. On show
 * it saves the main camera, sorts the ship's gun sets into four categories (keys 0 to 3) and
 * clones one label per set. It then tweens the camera above the ship, and once the tween ends it
 * shows a category's labels and keeps them over their guns. One-finger drags pan the camera inside
 * x/z bounds and two-finger pinches change its height. Clicking a label passes its category's sets
 * to RefitWeaponPanel and hides this panel until ReturnToThisPanel tweens the camera back;
 * SetVisible(false) destroys the labels and resets selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// 浏览武器的窗体
/// </summary>
public class LookWeaponPanel : BaseUIClass
{
    /// <summary>
    /// Root of all label parents; turned on when a camera tween finishes and off when leaving for
    /// the refit panel.
    /// </summary>
    public GameObject m_LabelParentObj;
    //返回按钮
    public GameObject m_ReturnBtnObj;
    //快速充值按钮
    public GameObject m_FastGoldBtn;
    public GameObject m_FastSilverBtn;

    public Text m_GoldValue;
    public Text m_SilverValue;
    //武器标签对象
    public GameObject m_WeaponLabel;
    /// <summary>
    /// Category buttons; AddDelegate attaches each element's array index as its context, so element
    /// i selects category key i.
    /// </summary>
    public GameObject[] m_WeaponTypeItems;
    /// <summary>
    /// Highlight that SetSelectBK moves under whichever category button was clicked.
    /// </summary>
    public RectTransform m_SelectBKTrans;
    //放置标签的父节点
    public GameObject[] m_AllLabelParent;

    #region  手机触碰相关
    //触碰时间代理
    private TouchDownReponse OnTouchDown;
    /// <summary>
    /// Created in AddDelegate, nulled in RemoveDelegate, and passed to SendTouchEvent every frame
    /// from Update.
    /// </summary>
    private TouchUpReponse OnTouchUp;
    private TouchMoveReponse OnTouchMove;
    #endregion

    //记录主摄像机信息
    private Transform m_CamTrans = null;
    /// <summary>
    /// Saved because InitSetCamArgs detaches the camera; CloseThisPanel puts it back under this
    /// parent.
    /// </summary>
    private Transform m_CamParentTrans = null;
    /// <summary>
    /// Saved pose handed to MainMenuPanel.ShowFromLookWeapon so the menu can move the camera back.
    /// </summary>
    private Vector3 m_CamInitPos = Vector3.zero;
    private Vector3 m_CamInitAngles = Vector3.zero;

    #region 浏览战舰武器，相机移动的相关配置
    //武器标签对象的信息
    private int m_FirstShowTypeIndex = -1;
    /// <summary>
    /// Category key to cloned labels, in the same order as that category's setsList, so label i
    /// tracks gun set setsList[i].
    /// </summary>
    private Dictionary<int, List<GameObject>> m_TypesLabelObjDic = new Dictionary<int, List<GameObject>>();
    //当前点击的类别信息
    private int m_CurSelectType = -1;
    /// <summary>
    /// First gun set of the selected category, or -1.
    /// </summary>
    private int m_CurWeaponSets = -1;
    /// <summary>
    /// Category key (0 main, 1 sub, 2 aviation, 3 missile) to its gun sets; rebuilt by
    /// GetCurShipWeapons.
    /// </summary>
    private Dictionary<int, TypeSetsInfo> m_TypesSetsInfoDic = new Dictionary<int, TypeSetsInfo>();
    /// <summary>
    /// 武器标签的信息
    /// </summary>
    public class TypeSetsInfo
    {
        /// <summary>
        /// Text looked up from Wars_Values.stringsDic.
        /// </summary>
        public string typeName;
        /// <summary>
        /// Indices into the ship's gunSets and into shipElements.gunPos.
        /// </summary>
        public List<int> setsList = new List<int>();
    }
    //UI标签本地大小
    public Vector3 m_WeaponLocalScale = Vector3.zero;
    //标签旋转速度
    public float m_RotateSpeed = 30f;
    //当前点击的武器标签的序列号
    private int m_CurLabelIndex = 0;
    //是否点击某按钮
    private bool m_IsClickBn = false;
    /// <summary>
    /// Indexed by category key when labels are cloned, so both arrays need at least four entries.
    /// </summary>
    public Color[] m_WeaponColorList;
    public Sprite[] m_WeaponIconList;
    //额外的x方向距离
    public float m_ExtraX = 1.5f;
    //额外的z方向距离
    public float m_ExtraZ = 5f;
    //相机高度轴
    private float m_CamMinHeight = 0f;
    /// <summary>
    /// These limits are filled by InitSetCamArgs and used by the touch handlers.
    /// </summary>
    private float m_CamMaxHeight = 0f;
    private float m_CamMinX = 0f;
    private float m_CamMaxX = 0f;
    private float m_CamMinZ = 0f;
    private float m_CamMaxZ = 0f;
    //相机移动时间
    public float m_MainToThisTime = 2f;
    /// <summary>
    /// Duration of the tween to the refit camera and of the tween back in ReturnToThisPanel.
    /// </summary>
    public float m_ThisToNextTime = 2f;
    //目标朝向
    private Quaternion m_CamTargetRotation = Quaternion.identity;
    /// <summary>
    /// Overhead pose computed once per open and reused by ReturnToThisPanel.
    /// </summary>
    private Vector3 m_CamTargetPos = Vector3.zero;
    //两个手指的运动最小值
    private float m_MinFloat = 0.1f;

    //是否开始按下右键
    private bool m_IsBegin1Touch = false;
    /// <summary>
    /// Set on touch down only when the touch is not over UI, so drags that start on buttons never
    /// move the camera.
    /// </summary>
    private bool m_IsBegin2Touch = false;
    //两个手指开始按下时间两个向量之间的距离
    private float m_Init2VecDis = 0f;
    //x轴信息
    private float thenX = 0f;
    //z轴信息
    private float thenZ = 0f;
    //当前帧的两只手指之间的距离
    private float curVecDis = 0f;
    /// <summary>
    /// Pinch distance change since the last move event, in screen units.
    /// </summary>
    private float changeDic = 0f;
    //过渡高度信息
    private float thenHeight = 0f;
    //移动速度
    public float m_MoveSpeed_XZ = 0.5f;
    /// <summary>
    /// Multipliers applied to touch deltas: XZ for panning, Y for pinch height.
    /// </summary>
    public float m_MoveSpeed_Y = 0.2f;

    #endregion

    /// <summary>
    /// Showing runs Init before attaching handlers; hiding destroys labels while the label
    /// dictionary is still filled, then clears the remaining state.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        if (isVisible == true)
        {
            // Init must finish first because AddDelegate's handlers read the categories it builds.
            this.Init();
            this.AddDelegate();
            gameObject.SetActive(true);
        }
        else
        {
            //删除标签
            RemoveLables();
            this.RemoveDelegate();
            // Setting m_CurSelectType back to -1 here makes the next open auto-select a category.
            this.ResetValues();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// SaveShipCamInfo must run before InitSetCamArgs, which detaches the camera, and InitData sets
    /// m_FirstShowTypeIndex that OnChangeCamOver reads after the tween. The mask stays on until
    /// then, blocking clicks.
    /// </summary>
    private void Init()
    {
        UIMask.ins.SetEnable(true);
        // Turns off the main menu's ship-view camera component while this panel drives the camera.
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShipViewCamera.SetShipViewEnable(false);
        DebugHandler.Log("禁用主界面浏览船只的功能");
        this.m_SelectBKTrans.gameObject.SetActive(false);
        SaveShipCamInfo();
        InitData();
        InitSetCamArgs();
    }

    #region 初始化摄像机
    /// <summary>
    /// 初始化所有摄像机的限制信息
    /// </summary>
    private void InitSetCamArgs()
    {
        Wars_ObjectData curShipData = CommonFunc.Instance.GetCurShipObjectData();
        Wars_ShipLocalValue curShipLocalValue = CommonFunc.Instance.GetCurShipLocalValue();
        Vector3 shipPos = curShipLocalValue.transform.position;
        Vector3 camViewLocalPos = curShipData.CamViewLocalPos;
        // Example: ship at (0,0,0), CamViewLocalPos (0,10,0), heights 20 and 40 give middle 30 and
        // target (0,40,0).
        Vector3 targetUpToShipMiddle = shipPos + camViewLocalPos;
        // Detached so world-space moves are not affected by the parent; CloseThisPanel reattaches
        // it.
        m_CamTrans.parent = null;

        this.m_CamMinHeight = curShipData.CamViewMinHeight;
        this.m_CamMaxHeight = curShipData.CamViewMaxHeight;

        //设置x,z,的值 设置的y方向最大和最小值应该相同但方向相反
        float middleY_Pos = (m_CamMinHeight + m_CamMaxHeight) * 0.5f;

        m_CamTargetPos = targetUpToShipMiddle + new Vector3(0, middleY_Pos, 0);
        //设置与战舰的距离
        //设置z轴限制
        this.m_CamMinZ = m_CamTargetPos.z - Mathf.Abs(curShipData.shipData[0].floatPointsFront) - m_ExtraZ;
        this.m_CamMaxZ = m_CamTargetPos.z + Mathf.Abs(curShipData.shipData[0].floatPointsFront) + m_ExtraZ;
        //设置x轴限制
        this.m_CamMinX = m_CamTargetPos.x - (Mathf.Abs(curShipData.shipData[0].floatPointsLeftX)) - m_ExtraX;
        this.m_CamMaxX = m_CamTargetPos.x + (Mathf.Abs(curShipData.shipData[0].floatPointsLeftX)) + m_ExtraX;
        //目标旋转
        Vector3 targetEuer = new Vector3(90, 90, 0);
        Quaternion targetRotation = Quaternion.Euler(targetEuer);
        m_CamTargetRotation = targetRotation;

        UIMask.ins.SetEnable(true);
        // Tween id 100 tells OnChangeCamOver this is the opening move.
        UITween.ins.MoveToTargetTrans(this.m_CamTrans, m_CamTargetPos, targetEuer, 100, OnChangeCamOver, m_MainToThisTime);

    }
    /// <summary>
    /// 切换摄像机完成
    /// </summary>
    private void OnChangeCamOver(int id)
    {
        // Accepts the opening tween (100) and the return tween (-200); other ids are ignored.
        if (id == 100 || id == -200)
        {
            UIMask.ins.SetEnable(false);
            m_LabelParentObj.SetActive(true);
            // First arrival: select the category of the earliest gun set found by
            // GetCurShipWeapons.
            if (m_CurSelectType == -1)
            {
                //显示第一个所有武器的标签
                OnClickWeaponTypeItem(m_WeaponTypeItems[m_FirstShowTypeIndex]);
            }
            else
            {
                // Returning from the refit panel: reopen the previously chosen category and snap
                // its labels at once.
                this.m_AllLabelParent[m_CurSelectType].SetActive(true);

                for (int i = 0; i < m_TypesLabelObjDic[m_CurSelectType].Count; i++)
                {
                    m_TypesLabelObjDic[m_CurSelectType][i].SetActive(true);
                }
                GunUpdate(m_TypesLabelObjDic[m_CurSelectType], m_TypesSetsInfoDic[m_CurSelectType].setsList);
            }
        }
    } 
    #endregion

    /// <summary>
    /// Touch events are dispatched every frame, but labels only track guns while the mask is off,
    /// i.e. not during camera tweens.
    /// </summary>
    private void Update()
    {
        CommonFunc.Instance.SendTouchEvent(OnTouchDown, OnTouchUp, OnTouchMove);

        if (false == UIMask.ins.IsActive)
        {
            if (m_CurSelectType == -1)
            {
                // With no category chosen, every category's labels are shown and tracked; the
                // dictionary holds four entries, so m_AllLabelParent needs at least four.
                for (int i = 0; i < m_TypesSetsInfoDic.Count; i++)
                {
                    this.m_AllLabelParent[i].SetActive(true);
                    GunUpdate(m_TypesLabelObjDic[i], this.m_TypesSetsInfoDic[i].setsList);
                }
            }
            else
            {
                GunUpdate(m_TypesLabelObjDic[m_CurSelectType], this.m_TypesSetsInfoDic[m_CurSelectType].setsList);
            }
        }
    }

    /// <summary>
    /// Captures Camera.main's transform, parent and world pose.
    /// </summary>
    private void SaveShipCamInfo()
    {
        m_CamTrans = Camera.main.transform;
        m_CamParentTrans = m_CamTrans.parent;
        m_CamInitPos = m_CamTrans.position;
        m_CamInitAngles = m_CamTrans.eulerAngles;
    }

    /// <summary>
    /// The label dictionary is cleared first because CloneWeaponLabels only creates labels for an
    /// empty list.
    /// </summary>
    private void InitData()
    {
        GetCurShipWeapons(CommonFunc.Instance.GetCurShipLocalValue());
        m_TypesLabelObjDic.Clear();
        for (int i = 0; i < 4; i++)
        {
            m_TypesLabelObjDic.Add(i, new List<GameObject>());
            // The label name argument is not used by CloneWeaponLabels.
            CloneWeaponLabels(i, m_WeaponLabel, m_TypesSetsInfoDic[i].setsList, m_TypesLabelObjDic[i], String.Empty, m_AllLabelParent[i]);
        }

        // Balances are read from player data once per open.
        m_GoldValue.text = Wars_Values.p_data.p_moneyG.ToString();
        m_SilverValue.text = Wars_Values.p_data.p_moneyN.ToString();
    }

    /// <summary>
    /// 获取当前战船的武器配置
    /// </summary>
    /// <param name="curShipInfo"></param>
    private void GetCurShipWeapons(Wars_ShipLocalValue curShipInfo)
    {
        // A gun set can fall into several categories: main needs mainGun and availableType[0], sub
        // needs availableType[0] without mainGun, aviation any of types 4, 1 or 5, missile type 3.
        this.m_TypesSetsInfoDic.Clear();
        TypeSetsInfo mainSetsInfo = new TypeSetsInfo();
        TypeSetsInfo subSetsInfo = new TypeSetsInfo();
        TypeSetsInfo aviationSetsInfo = new TypeSetsInfo();
        TypeSetsInfo missileSetsInfo = new TypeSetsInfo();
        m_FirstShowTypeIndex = -1;

        // m_FirstShowTypeIndex takes the first category matched in loop order; e.g. set 0
        // aviation-only and set 1 main gives 2.
        for (int i = 0; i < curShipInfo.shipData.gunSets.Length; i++)
        {
            //主炮
            if (curShipInfo.shipData.gunSets[i].mainGun && curShipInfo.shipData.gunSets[i].availableType[0])
            {
                mainSetsInfo.setsList.Add(i);
                if (m_FirstShowTypeIndex == -1)
                {
                    m_FirstShowTypeIndex = 0;
                }
            }
            //副炮 不是主炮的炮管
            if (curShipInfo.shipData.gunSets[i].availableType[0] && (!curShipInfo.shipData.gunSets[i].mainGun))
            {
                subSetsInfo.setsList.Add(i);
                if (m_FirstShowTypeIndex == -1)
                {
                    m_FirstShowTypeIndex = 1;
                }
            }
            //飞机发射架
            if (curShipInfo.shipData.gunSets[i].availableType[4] || curShipInfo.shipData.gunSets[i].availableType[1] || curShipInfo.shipData.gunSets[i].availableType[5])
            {
                aviationSetsInfo.setsList.Add(i);
                if (m_FirstShowTypeIndex == -1)
                {
                    m_FirstShowTypeIndex = 2;
                }
            }
            //导弹发射架
            if (curShipInfo.shipData.gunSets[i].availableType[3])
            {
                missileSetsInfo.setsList.Add(i);
                if (m_FirstShowTypeIndex == -1)
                {
                    m_FirstShowTypeIndex = 3;
                }
            }
        }

        mainSetsInfo.typeName = Wars_Values.stringsDic[403];
        subSetsInfo.typeName = Wars_Values.stringsDic[404];
        aviationSetsInfo.typeName = Wars_Values.stringsDic[405];
        missileSetsInfo.typeName = Wars_Values.stringsDic[408];
        // All four keys are added even when a category is empty.
        m_TypesSetsInfoDic.Add(0, mainSetsInfo);
        m_TypesSetsInfoDic.Add(1, subSetsInfo);
        m_TypesSetsInfoDic.Add(2, aviationSetsInfo);
        m_TypesSetsInfoDic.Add(3, missileSetsInfo);
    }

    /// <summary>
    /// 重置各种值
    /// </summary>
    private void ResetValues()
    {
        // Clears selection so the next open starts from the auto-select path.
        m_TypesSetsInfoDic.Clear();
        m_TypesLabelObjDic.Clear();
        m_CurLabelIndex = 0;
        m_IsClickBn = false;
        m_CurSelectType = -1;
    }

    #region ——————添加移除委托———————
    /// <summary>
    /// Return and category handlers are added with += and removed in RemoveDelegate; the fast-buy
    /// handlers are assigned outright and set to null there.
    /// </summary>
    private void AddDelegate()
    {
        UGUIListener.Get(m_ReturnBtnObj).onClickNoSound += OnClickReturnBtn;

        for (int i = 0; i < m_WeaponTypeItems.Length; i++)
        {
            UGUIListener.Get(m_WeaponTypeItems[i]).onClick += OnClickWeaponTypeItem;
            // The index stored here is read back by OnClickWeaponTypeItem as the category key.
            UIContext.Attach(m_WeaponTypeItems[i], i);
        }

        OnTouchDown = new TouchDownReponse(OnDealTouchDown);
        OnTouchMove = new TouchMoveReponse(OnDealTouchMove);
        OnTouchUp = new TouchUpReponse(OnDealTouchUp);
        //快速充值按钮
        UGUIListener.Get(m_FastGoldBtn).onClick = OnClickFastGoldBtn;
        UGUIListener.Get(m_FastSilverBtn).onClick = OnClickFastSilverBtn;
    }

    private void RemoveDelegate()
    {
        UGUIListener.Get(m_ReturnBtnObj).onClickNoSound -= OnClickReturnBtn;

        for (int i = 0; i < m_WeaponTypeItems.Length; i++)
        {
            UGUIListener.Get(m_WeaponTypeItems[i]).onClick -= OnClickWeaponTypeItem;
            UIContext.Dettach(m_WeaponTypeItems[i]);
        }

        OnTouchDown = null;
        OnTouchMove = null;
        OnTouchUp = null;
        //快速充值按钮
        UGUIListener.Get(m_FastGoldBtn).onClick = null;
        UGUIListener.Get(m_FastSilverBtn).onClick = null;
    }

    private void RemoveLables()
    {
        // Cleared so the next clone pass can pick a new first main-gun label.
        m_AMainGunObj = null;
        foreach (KeyValuePair<int, List<GameObject>> items in m_TypesLabelObjDic)
        {
            for (int temp = 0; temp < items.Value.Count; temp++)
            {
                // Destroyed immediately rather than at the end of the frame.
                GameObject.DestroyImmediate(items.Value[temp].gameObject);
            }
        }
        m_TypesLabelObjDic.Clear();

    }
    #endregion

    /// <summary>
    /// （UI）点击某个武器的标签
    /// </summary>
    /// <param name="obj"></param>
    private void OnClickWeaponLabel(GameObject obj)
    {
        // Context is category*1000 + label index; e.g. 2003 gives category 2, label 3. This
        // decoding holds while a category has fewer than 1000 labels.
        int uiClickIndex = UIContext.Get<int>(obj);
        m_CurLabelIndex = uiClickIndex % 1000;
        int curWeaponType = uiClickIndex / 1000;
        // Maps the label back to its gun set through the parallel setsList.
        int curWeaponSets = m_TypesSetsInfoDic[curWeaponType].setsList[m_CurLabelIndex];
        DebugHandler.Log("OnClickWeaponLabel.curWeaponSets:" + curWeaponSets);
        //将武器配置传给下一个界面
        UIManager.ins.GetCompByName<RefitWeaponPanel>("RefitWeaponPanel").TransmitShipWeaponSets(m_TypesSetsInfoDic[curWeaponType].setsList, curWeaponSets, curWeaponType, m_CurLabelIndex, true);
        Vector3 targetPos = Vector3.zero;
        Vector3 targetAngles = Vector3.zero;
        Transform targetTrans = null;
        Vector3 targetOffset = Vector3.zero;
        // Fills the target camera pose for this gun set through the ref arguments.
        CommonFunc.Instance._getTargetCameraPos(curWeaponSets, ref targetPos, ref targetAngles, ref targetTrans, ref targetOffset);
        // RefitWeaponPanel now moves the camera; this panel stops driving it.
        UIManager.ins.GetCompByName<RefitWeaponPanel>("RefitWeaponPanel").ChangeCam(this.m_CamTrans, targetPos, targetAngles, m_ThisToNextTime, targetOffset);
        // Hides this object without SetVisible, so labels and handlers survive for
        // ReturnToThisPanel.
        GoToRefitWeaponPanel();
    }
    /// <summary>
    /// 更新炮管标签位置
    /// </summary>
    private void GunUpdate(List<GameObject> labelObjects, List<int> setsList)
    {
        // Relies on labelObjects and setsList being the same length and order, as
        // CloneWeaponLabels builds them.
        for (int i = 0; i < labelObjects.Count; i++)
        {
            FollowGunPos(labelObjects[i].transform, setsList[i]);
        }
    }
    /// <summary>
    /// 让标签跟随指定炮的位置
    /// </summary>
    private void FollowGunPos(Transform followTarget, int sets)
    {
        Vector3 gunPos = CommonFunc.Instance.GetCurShipLocalValue().shipElements.gunPos[sets].position;
        var ts = followTarget.GetComponent<RectTransform>();
        // Projects the gun to screen space, then back onto the label's rect plane; the null camera
        // is the screen-space overlay case.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(gunPos);
        Vector3 worldPos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(ts, screenPos, null, out worldPos))
        {
            // Only x and y are taken; z is forced to 0.
            followTarget.position = new Vector3(worldPos.x, worldPos.y, 0);
        }
    }
    /// <summary>
    /// 克隆武器标签,并置于标签管理节点
    /// </summary>
    /// <param name="typeIndex">武器类别标签</param>
    /// <param name="labelPrefab">需要克隆的UI武器标签</param>
    /// <param name="weaponSetsList">所有武器配置信息</param>
    /// <param name="weaponLabelList">该集合用于放置所有克隆武器标签信息，没有的话需要创建</param>
    /// <param name="labelName">武器标签克隆成功后的命名</param>
    /// <param name="labelParent">放置所有标签的父节点</param>
    private void CloneWeaponLabels(int typeIndex, GameObject labelPrefab, List<int> weaponSetsList, List<GameObject> weaponLabelList, string labelName, GameObject labelParent)
    {
        // Does nothing if the list already holds labels, so each list is filled once.
        if (weaponLabelList == null || weaponLabelList.Count == 0)
        {
            //收集数据
            if (weaponSetsList != null && weaponSetsList.Count > 0)
            {
                for (int i = 0; i < weaponSetsList.Count; i++)
                {
                    GameObject gunLabelObj = GameObject.Instantiate(labelPrefab) as GameObject;
                    // Encodes category and position for OnClickWeaponLabel, e.g. category 1, i 4
                    // gives 1004.
                    int uiIndex = typeIndex * 1000 + i;
                    //武器标签
                    gunLabelObj.GetComponent<RectTransform>().SetParent(labelParent.GetComponent<RectTransform>());
                    gunLabelObj.transform.localScale = Vector3.one;
                    // Color and icon are picked by category key.
                    gunLabelObj.GetComponent<WeaponLable>().Show(m_WeaponColorList[typeIndex], ref m_WeaponIconList[typeIndex], this.m_WeaponLocalScale, m_RotateSpeed);
                    GameObject obj = gunLabelObj as GameObject;
                    UGUIListener.Get(obj).onClick += OnClickWeaponLabel;
                    UIContext.Attach(obj, uiIndex);
                    weaponLabelList.Add(gunLabelObj);
                    // Remembers the first main-gun label for GetAMainGunObj.
                    if (typeIndex == 0 && m_AMainGunObj == null)
                    {
                        m_AMainGunObj = obj;
                    }
                }
            }
        }
    }
    /// <summary>
    ///（UI）点击武器类别显示某一个的所有武器的标签
    /// </summary>
    /// <param name="ob"></param>
    private void OnClickWeaponTypeItem(GameObject ob)
    {
        // Ignored while the mask is on, such as during camera tweens.
        if (UIMask.ins.IsActive)
        {
            return;
        }
        int weaponTypeIndex = UIContext.Get<int>(ob);
        // Empty categories cannot be selected; the current selection stays.
        if (m_TypesSetsInfoDic[weaponTypeIndex].setsList.Count <= 0)
        {
            return;
        }
        // SetSelectBK writes m_CurSelectType, which every following line uses.
        SetSelectBK(m_CurSelectType, weaponTypeIndex, ob);
        //设置默认的武器配置
        m_CurWeaponSets = m_TypesSetsInfoDic[m_CurSelectType].setsList.Count > 0 ? m_TypesSetsInfoDic[m_CurSelectType].setsList[0] : -1;
        // Sets m_IsClickBn to true, so the position snap below runs on each accepted click.
        ShowATypeWeapons(m_CurSelectType);
        DebugHandler.Log("显示" + m_TypesSetsInfoDic[m_CurSelectType].typeName);
        for (int i = 0; i < m_TypesLabelObjDic[m_CurSelectType].Count; i++)
        {
            m_TypesLabelObjDic[m_CurSelectType][i].SetActive(true);
        }
        if (m_IsClickBn)
        {
            GunUpdate(m_TypesLabelObjDic[m_CurSelectType], this.m_TypesSetsInfoDic[m_CurSelectType].setsList);
        }

    }

    /// <summary>
    /// 修改被选中武器的背景
    /// </summary>
    /// <param name="preSelectItem">上一个选择的物体</param>
    /// <param name="curSelectItem">当前选择的物体</param>
    /// <param name="obj">点击的物体</param>
    private void SetSelectBK(int preSelectItem, int curSelectItem, GameObject obj)
    {
        // Reparents and re-centers the highlight on the clicked button, then records the
        // selection.
        this.m_SelectBKTrans.SetParent(obj.transform);
        CommonFunc.Instance.NormalizeTrans(m_SelectBKTrans);
        m_SelectBKTrans.anchoredPosition = Vector3.zero;
        m_SelectBKTrans.gameObject.SetActive(true);
        this.m_CurSelectType = curSelectItem;
    }

    /// <summary>
    /// 显示某一类武器的标签
    /// </summary>
    /// <param name="index"></param>
    private void ShowATypeWeapons(int index)
    {
        m_CurLabelIndex = 0;
        m_IsClickBn = true;
        ShowWeaponLabel(index);
    }
    /// <summary>
    /// 具体显示某一个武器分类的标签
    /// </summary>
    /// <param name="index"></param>
    private void ShowWeaponLabel(int index)
    {
        // Only the parent at the given index stays active.
        for (int i = 0; i < this.m_AllLabelParent.Length; i++)
        {
            m_AllLabelParent[i].SetActive(index == i);
        }
    }

    /// <summary>
    /// 返回到主界面
    /// </summary>
    private void CloseThisPanel()
    {
        m_IsClickBn = false;
        m_CurLabelIndex = 0;
        if (m_CamParentTrans != null)
        {
            // Reattached before MainMenuPanel moves the camera back to its saved pose.
            m_CamTrans.SetParent(m_CamParentTrans);
        }
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").ShowFromLookWeapon(m_CamTrans, m_CamInitPos, m_CamInitAngles, m_MinFloat, m_MainToThisTime);
        // Hiding through UIManager leads to label destruction and handler removal.
        UIManager.ins.SetUIVisible<LookWeaponPanel>("LookWeaponPanel", false);
    }
    //点击返回的按钮
    private void OnClickReturnBtn(GameObject obj)
    {
        // Ignored while the mask is on so the return cannot interrupt a tween.
        if (UIMask.ins.IsActive == false)
        {
            DebugHandler.Log("OnClickReturnBtn");
            CloseThisPanel();
            SourceManager._instance.Play2DSound("Click2");
        }

    }

    //前往武器改装界面
    private void GoToRefitWeaponPanel()
    {
        // An inactive GameObject gets no Update calls, so labels stop tracking and touch events
        // stop.
        gameObject.SetActive(false);
        UIMask.ins.SetEnable(true);
        this.m_LabelParentObj.SetActive(false);
    }


    /// <summary>
    /// 从武器改装界面回来后执行初始化
    /// </summary>
    public void ReturnToThisPanel()
    {
        gameObject.SetActive(true);
        // Rebuilds the category data while keeping the existing labels and m_CurSelectType, so
        // OnChangeCamOver reopens the same category.
        GetCurShipWeapons(CommonFunc.Instance.GetCurShipLocalValue());
        var targetEuler = new Vector3(90, 90, 0);
        // Tween id -200 marks the return path for OnChangeCamOver.
        UITween.ins.MoveToTargetTrans(this.m_CamTrans, this.m_CamTargetPos, targetEuler, -200, this.OnChangeCamOver, this.m_ThisToNextTime);
    }

    #region ———————————— 拖拽战舰方式处理相关 ————————————
    private void OnDealTouchDown(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (isOverUI == false)
        {
            if (Input.touchCount == 1)
            {
                DebugHandler.Log("LookWeaponPanel.OnDealTouchDown.Begin1Touch");
                m_IsBegin1Touch = true;
            }
            else if (Input.touchCount == 2)
            {
                DebugHandler.Log("LookWeaponPanel.OnDealTouchDown.Begin2Touch");
                // Baseline finger distance for the pinch.
                var vecdis = (Input.touches[0].position - Input.touches[1].position).magnitude;
                this.m_Init2VecDis = vecdis;
                m_IsBegin2Touch = true;
            }
        }

    }

    private void OnDealTouchMove(int id, int fingerId, Vector3 position, Vector3 deltaPos, bool isOverUI)
    {
        if (Input.touchCount == 1)
        {
            if (this.m_IsBegin1Touch == true)
            {
                DebugHandler.Log("LookWeaponPanel.单手指拖动");
                // Screen y moves world x and screen x moves world z, matching the camera's
                // 90-degree yaw. An out-of-range axis keeps its current value instead of clamping,
                // e.g. limit 55 at 54.8 with a step to 55.3 stays 54.8.
                thenX = m_CamTrans.position.x - this.m_MoveSpeed_XZ * deltaPos.y;
                thenZ = m_CamTrans.position.z + this.m_MoveSpeed_XZ * deltaPos.x;
                thenX = (thenX > m_CamMinX && thenX < m_CamMaxX) ? thenX : m_CamTrans.position.x;
                thenZ = (thenZ > m_CamMinZ && thenZ < m_CamMaxZ) ? thenZ : m_CamTrans.position.z;
                m_CamTrans.position = new Vector3(thenX, m_CamTrans.position.y, thenZ);

            }
        }
        else if (Input.touchCount == 2)
        {
            if (this.m_IsBegin2Touch == true)
            {
                DebugHandler.Log("LookWeaponPanel.双手指拖动");
                curVecDis = (Input.touches[0].position - Input.touches[1].position).magnitude;
                changeDic = curVecDis - this.m_Init2VecDis;
                // Spreading the fingers lowers the camera: distance 200 to 220 gives 20, times 0.2
                // is 4 units down, then clamped to the height range.
                thenHeight = m_CamTrans.position.y - this.m_MoveSpeed_Y * changeDic;
                var processHeight = Mathf.Clamp(thenHeight, this.m_CamMinHeight, this.m_CamMaxHeight);
                m_CamTrans.position = new Vector3(m_CamTrans.position.x, processHeight, m_CamTrans.position.z);
                // Baseline updated every move so each change is incremental.
                this.m_Init2VecDis = curVecDis;
            }
        }

    }

    private void OnDealTouchUp(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        DebugHandler.Log("LookWeaponPanel.OnDealTouchUp, Input.touchCount->" + Input.touchCount);
        // Two or fewer remaining touches end the pinch; one or fewer also end the pan.
        if (Input.touchCount <= 2)
        {

            m_IsBegin2Touch = false;
        }

        if (Input.touchCount <= 1)
        {
            m_IsBegin1Touch = false;
        }
    }

    #endregion


    /// <summary>
    /// First main-gun label of the current open, or null once labels are removed.
    /// </summary>
    public GameObject m_AMainGunObj = null;
    public GameObject GetAMainGunObj()
    {
        return m_AMainGunObj;
    }

    /// <summary>
    /// 快速购买金币
    /// </summary>
    private void OnClickFastGoldBtn(GameObject obj)
    {
        // Opens the store's fast gold purchase, passing this panel and false.
        UIManager.ins.GetCompByName<GameStorePanel>("GameStorePanel").FastBuyGold(this, false);
    }

    /// <summary>
    /// 快速充值银币
    /// </summary>
    private void OnClickFastSilverBtn(GameObject obj)
    {
    }
}
