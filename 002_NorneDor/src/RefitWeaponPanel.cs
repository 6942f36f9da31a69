using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The refit view of one weapon category, entered from LookWeaponPanel by choosing a gun label:
/// the camera moves to the chosen mount and the panel lists the category's mounts, showing the
/// data of the gun on the chosen one. Choosing another mount moves the camera there; the return
/// button goes back to LookWeaponPanel. Each mount entry is a copy of m_GunItemPrototype with the
/// child "Name" (Text).
/// </summary>
public class RefitWeaponPanel : BaseUIClass
{
    /// <summary>
    /// Tween id of the camera moves of this panel.
    /// </summary>
    public const int CamTweenID = 300;
    public const int NoWeaponMsg = 509;

    public GameObject m_ReturnBtn;
    public GameObject m_GunItemPrototype;

    public Text m_GunName;
    public Text m_GunDesc;
    public Text m_GunRange;
    public Text m_GunDamage;
    public Text m_GunReload;

    //相机在武器间移动的时间
    public float m_ChangeTime = 1f;

    private Transform m_CamTrans;
    private List<int> m_SetsList = new List<int>();
    private int m_CurWeaponSets = -1;
    private int m_CurWeaponType = -1;
    private int m_CurLabelIndex = 0;
    private List<GameObject> m_GunItemList = new List<GameObject>();
    private GameObject m_AMainGunObj = null;

    void Awake()
    {
        m_GunItemPrototype.SetActive(false);
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = OnClickReturnBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(m_ReturnBtn).onClickNoSound = null;
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            ShowGunData();
        }
    }

    /// <summary>
    /// Takes the mounts of the chosen category (setsList), the chosen mount and its place in the
    /// list; isInit makes the mount entries again for the new category.
    /// </summary>
    public void TransmitShipWeaponSets(List<int> setsList, int curWeaponSets, int curWeaponType, int curLabelIndex, bool isInit)
    {
        m_SetsList = new List<int>(setsList);
        m_CurWeaponSets = curWeaponSets;
        m_CurWeaponType = curWeaponType;
        m_CurLabelIndex = curLabelIndex;
        if (isInit)
        {
            InitGunItems();
        }
    }

    /// <summary>
    /// Moves the camera to the chosen mount; the panel shows when the camera arrives, and the mask
    /// blocks input meanwhile.
    /// </summary>
    public void ChangeCam(Transform camTrans, Vector3 targetPos, Vector3 targetAngles, float changeTime, Vector3 targetOffset)
    {
        m_CamTrans = camTrans;
        UIMask.ins.SetEnable(true);
        UITween.ins.MoveToTargetTrans(camTrans, targetPos, targetAngles, CamTweenID, OnChangeCamOver, changeTime);
    }

    /// <summary>
    /// The entry of the first main gun mount, or null when the shown category is not the main guns.
    /// </summary>
    public GameObject GetAMainGunObj()
    {
        return m_AMainGunObj;
    }

    private void OnChangeCamOver(int id)
    {
        if (id != CamTweenID)
        {
            return;
        }
        UIMask.ins.SetEnable(false);
        SetVisible(true);
    }

    private void InitGunItems()
    {
        m_AMainGunObj = null;
        for (int i = m_GunItemList.Count; i < m_SetsList.Count; i++)
        {
            GameObject item = Instantiate(m_GunItemPrototype) as GameObject;
            item.transform.SetParent(m_GunItemPrototype.transform.parent);
            item.transform.localScale = m_GunItemPrototype.transform.localScale;
            UGUIListener.Get(item).onClick = OnClickGunItem;
            m_GunItemList.Add(item);
        }

        for (int i = 0; i < m_GunItemList.Count; i++)
        {
            if (i < m_SetsList.Count)
            {
                m_GunItemList[i].SetActive(true);
                UIContext.Attach(m_GunItemList[i], i);
                Wars_GlobalGunData gunData = CommonFunc.Instance.GetCurSetsWeaponData(m_SetsList[i]);
                m_GunItemList[i].transform.Find("Name").GetComponent<Text>().text = (gunData != null) ? gunData.gunName : Wars_Values.stringsDic[NoWeaponMsg];
                // Category 0 is the main guns, as LookWeaponPanel orders them.
                if (m_CurWeaponType == 0 && m_AMainGunObj == null)
                {
                    m_AMainGunObj = m_GunItemList[i];
                }
            }
            else
            {
                m_GunItemList[i].SetActive(false);
            }
        }
    }

    private void ShowGunData()
    {
        Wars_GlobalGunData gunData = (m_CurWeaponSets >= 0) ? CommonFunc.Instance.GetCurSetsWeaponData(m_CurWeaponSets) : null;
        if (gunData == null)
        {
            m_GunName.text = Wars_Values.stringsDic[NoWeaponMsg];
            m_GunDesc.text = string.Empty;
            m_GunRange.text = string.Empty;
            m_GunDamage.text = string.Empty;
            m_GunReload.text = string.Empty;
            return;
        }
        m_GunName.text = gunData.gunName;
        m_GunDesc.text = gunData.gunDesc;
        m_GunRange.text = gunData.Range.ToString();
        m_GunDamage.text = gunData.damage.ToString();
        m_GunReload.text = gunData.maxReload.ToString();
    }

    /// <summary>
    /// Chooses another mount of the category and moves the camera to it.
    /// </summary>
    private void OnClickGunItem(GameObject obj)
    {
        if (UIMask.ins.IsActive)
        {
            return;
        }
        m_CurLabelIndex = UIContext.Get<int>(obj);
        m_CurWeaponSets = m_SetsList[m_CurLabelIndex];
        ShowGunData();

        Vector3 targetPos = Vector3.zero;
        Vector3 targetAngles = Vector3.zero;
        Transform targetTrans = null;
        Vector3 targetOffset = Vector3.zero;
        CommonFunc.Instance._getTargetCameraPos(m_CurWeaponSets, ref targetPos, ref targetAngles, ref targetTrans, ref targetOffset);
        UIMask.ins.SetEnable(true);
        UITween.ins.MoveToTargetTrans(m_CamTrans, targetPos, targetAngles, CamTweenID, OnChangeCamOver, m_ChangeTime);
    }

    private void OnClickReturnBtn(GameObject obj)
    {
        if (UIMask.ins.IsActive)
        {
            return;
        }
        SetVisible(false);
        UIManager.ins.GetCompByName<LookWeaponPanel>("LookWeaponPanel").ReturnToThisPanel();
        SourceManager._instance.Play2DSound("Click2");
    }
}
