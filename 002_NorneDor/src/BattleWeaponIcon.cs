/*
 * Drives the weapon selector: clicking the main weapon button toggles a row of buttons, one per
 * gun set that has guns. The row is built from WeaponControl's gun sets on the first click and
 * retried on later clicks while that data is missing. Picking a button tells WeaponControl to
 * switch weapon, calls TargetingSystem.SetIsOverRangeMax, and updates the highlighted button and
 * the current-weapon image. Each button carries its gun set index through UIContext, and that
 * index also selects the sprites in the three sprite arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleWeaponIcon : MonoBehaviour
{
    public GameObject m_WeaponButton;
    public GameObject m_WeaponBtnsParent;
    public GameObject m_WeaponBtnPrefab;
    public Image m_CurWeapon;

    public Sprite[] m_WeaponIconSprites;
    public Sprite[] m_WeaponIconOnSprites;
    public Sprite[] m_AttackWeaponIconList;

    public Sprite SelectWeaponOpenPic;
    public Sprite SelectWeaponClosePic;

    public SpriteState SelectWeaponOpenState;
    public SpriteState SelectWeaponCloseState;

    private List<GameObject> m_WeaponBtnsList = new List<GameObject>();
    private bool _isInitButton;
    /// <summary>
    /// Index of the selected gun set; it decides which button gets the highlighted sprite when the
    /// buttons are built.
    /// </summary>
    private int _nowWeaponType;

    /// <summary>
    /// Horizontal spacing between generated buttons, in local units.
    /// </summary>
    public float m_PerLength = 135;

    void Start()
    {
        UGUIListener.Get(m_WeaponButton).onClick = OnClickMainWeapon;
        m_WeaponBtnsParent.SetActive(false);
        _isInitButton = false;
        _nowWeaponType = 0;
    }

    void GetData()
    {
        List<Wars_NavalGun>[] gunList = UIManager.ins.GetCompByName<WeaponControl>("CtrlUI")._gunSets;
        for (int i = 0; i < m_WeaponBtnsList.Count; i++)
        {
            DestroyImmediate(m_WeaponBtnsList[i]);
            m_WeaponBtnsList[i] = null;
        }
        m_WeaponBtnsList.Clear();
        //主砲の種類を生成
        if (gunList == null)
        {
            return;
        }
        // Empty gun sets get no button but keep their slot, so a button's position follows its set
        // index. With the default spacing, set 0 sits at -135 and set 2 at -405, which leaves a
        // gap where an empty set 1 would be.
        for (int i = 0; i < gunList.Length; i++)
        {
            if (gunList[i].Count > 0)
            {
                GameObject btn = Instantiate(m_WeaponBtnPrefab);
                btn.transform.SetParent(m_WeaponBtnsParent.transform);
                btn.transform.localScale = Vector3.one;
                btn.transform.localEulerAngles = Vector3.zero;
                btn.transform.localPosition = new Vector3(-(i + 1) * m_PerLength, 0, 0);
                if(_nowWeaponType == i)
                {
                    btn.GetComponent<Image>().sprite = m_WeaponIconOnSprites[i];
                }
                else
                {
                    btn.GetComponent<Image>().sprite = m_WeaponIconSprites[i];
                }
                btn.SetActive(true);
                UIContext.Attach(btn, i);
                UGUIListener.Get(btn).onClick = OnClickOtherWeapon;
                m_WeaponBtnsList.Add(btn);
            }
        }
        // Marks the row as built, so later clicks only toggle it; when gunList is null this line
        // is not reached and the next click tries again.
        _isInitButton = true;
    }
    void OnDestroy()
    {
        if (m_WeaponButton != null)
        {
            UGUIListener.Get(m_WeaponButton).onClick = null;
        }
    }
    void OnClickMainWeapon(GameObject obj)
    {
        if (!_isInitButton)
        {
            GetData();
        }
        ShowWeaponIcons();
    }
    void ShowWeaponIcons()
    {
        // Toggles the row; the main button shows the open picture while the row is hidden and the
        // close picture while it is shown.
        m_WeaponBtnsParent.SetActive(!m_WeaponBtnsParent.activeSelf);
        if (!m_WeaponBtnsParent.activeSelf)
        {
            m_WeaponButton.GetComponent<Image>().sprite = SelectWeaponOpenPic;
            m_WeaponButton.GetComponent<Button>().spriteState = SelectWeaponOpenState;
        }
        else
        {
            m_WeaponButton.GetComponent<Image>().sprite = SelectWeaponClosePic;
            m_WeaponButton.GetComponent<Button>().spriteState = SelectWeaponCloseState;
        }
    }
    void OnClickOtherWeapon(GameObject obj)
    {
        int whichType = UIContext.Get<int>(obj);
        UIManager.ins.GetCompByName<WeaponControl>("CtrlUI").ChangeCurrentWeapon(whichType);
        TargetingSystem.SetIsOverRangeMax();
        SetWeaponIcon(whichType);
    }
    public void SetWeaponIcon(int whichType)
    {
        _nowWeaponType = whichType;
        for (int i = 0; i < m_WeaponBtnsList.Count; i++)
        {
            // Buttons are matched by their stored set index rather than by list position, because
            // skipped empty sets make the two differ.
            int type = UIContext.Get<int>(m_WeaponBtnsList[i]);
            if (whichType == type)
            {
                m_WeaponBtnsList[i].GetComponent<Image>().sprite = m_WeaponIconOnSprites[type];
            }
            else
            {
                m_WeaponBtnsList[i].GetComponent<Image>().sprite = m_WeaponIconSprites[type];
            }
        }
        m_CurWeapon.sprite = m_AttackWeaponIconList[whichType];

    }
    /// <summary>
    /// Selects the first created button, which is the lowest-index non-empty gun set, through the
    /// same path as a click; it does nothing before the buttons are built.
    /// </summary>
    public void ResetWeaponIcon()
    {
        if (m_WeaponBtnsList.Count != 0)
        {
            OnClickOtherWeapon(m_WeaponBtnsList[0]);
        }
    }
}
