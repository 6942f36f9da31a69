/*
 * Turns a vertical finger drag into a firing range from 1 to 50 km. It moves the ruler box, shows
 * the range and passes a range fraction to BattleCamera. Press and release come from UGUIListener
 * on the click region, and while pressed, Update follows the same finger by id. SetRulerValue
 * positions the ruler from a fraction without moving the camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/*************************
 * 
 *  火炮标尺脚本
 * 
 **********************************/
public class RulerControl : MonoBehaviour 
{
    /// <summary>
    /// The box moves this many UI units for each unit of finger movement.
    /// </summary>
    public float m_ChangeSpeed = 2.6f;
    /// <summary>
    /// 上下滑动标尺特海里间隔
    /// </summary>
    private float m_PerPos = 52f;

    /// <summary>
    /// 标尺盒子的位置类型
    /// </summary>
    public RectTransform m_PosRectTrans;
    /// <summary>
    /// 当前是否单击当前RulerObj
    /// </summary>
    private bool m_IsClickedRuler;
    /// <summary>
    /// 记录最开始的Touch位置
    /// </summary>
    private float m_InitTouchY;
    /// <summary>
    /// 记录最开始的位置
    /// </summary>
    private float m_PositionInitY;
    private float m_PositionFirstInitY;
    /// <summary>
    /// 显示当前仰角对应的炮弹射程部分
    /// </summary>
    public Text m_CurValueText;
    /// <summary>
    /// 战斗摄像机
    /// </summary>
    public BattleCamera m_BattleCam;

    int m_FingerId = -1;
    public GameObject m_ClickRegionObj;
    void Awake()
    {
        UGUIListener.Get(m_ClickRegionObj).onDownData = OnDownRuler2;
        UGUIListener.Get(m_ClickRegionObj).onUpData = OnUpRuler2;
    }

    /// <summary>
    /// 释放回调监听
    /// </summary>
    void OnDestroy()
    {
        UGUIListener.Get(m_ClickRegionObj).onDownData = null;
        UGUIListener.Get(m_ClickRegionObj).onUpData = null;
    }
    // Update is called once per frame
    void Update()
    {
        if (m_IsClickedRuler)
        {
            float curTouchY = GetTouchY(m_FingerId);
            DebugHandler.Log("m_FingerId:" + m_FingerId.ToString()+",curTouchY:"+ curTouchY.ToString());
            float diff = curTouchY - m_InitTouchY;
            float curPosPer = m_PositionInitY + m_ChangeSpeed * diff;
            // Limits the box to 49 steps below its top position, that is 1 to 50 km; with a top of
            // 0 the range is [-2548, 0].
            curPosPer = Mathf.Clamp(curPosPer, m_PositionFirstInitY-50*m_PerPos+m_PerPos, m_PositionFirstInitY);
            m_PosRectTrans.anchoredPosition = new Vector3(m_PosRectTrans.anchoredPosition.x, curPosPer);
            // Range is the offset below the top in steps plus one; an offset of 520 reads "11.00
            // Km".
            m_CurValueText.text = ((m_PositionFirstInitY - curPosPer)/m_PerPos+1).ToString("F2") + " Km";
            // The fraction runs from 0.02 at the top to 2548/2600 + 0.02 = 1.0 at the bottom,
            // matching the clamp in SetRulerValue.
            m_BattleCam.DistanceToCameraAngle((m_PositionFirstInitY - curPosPer) / (m_PerPos*50)+0.02f);
        }
    }

    private void OnDownRuler2(GameObject obj, PointerEventData data)
    {
        m_IsClickedRuler = true;
        m_FingerId = data.pointerId;
        // The touch Y and box Y at press time are the origin that Update measures drags from.
        m_InitTouchY = GetTouchY(m_FingerId);
        m_PositionInitY = m_PosRectTrans.anchoredPosition.y;
    }
    /// <summary>
    /// Matches touches against the m_FingerId field, which callers set to the same value they pass.
    /// If no touch matches, it logs an error and returns 0.
    /// </summary>
    float GetTouchY(int fingerId)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.touches[i].fingerId == m_FingerId)
            {
                return Input.GetTouch(i).position.y;
            }
        }
        DebugHandler.LogError("错误:未找到当前手指触控信息");
        return 0;
    }
    private void OnUpRuler2(GameObject obj, PointerEventData data)
    {
        // Only the release of the finger that started the drag ends it.
        if (data.pointerId == m_FingerId)
        {
            m_IsClickedRuler = false;
            m_FingerId = -1;
        }
    }
    /// <summary>
    /// 根据射程比例设置标尺
    /// </summary>
    /// <param name="percent"></param>
    public void SetRulerValue(float percent)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Clamped to 0.02 to 1, that is 1 to 50 km. Example: 0.5 puts the box 52 × 24 = 1248 below
        // the top and shows "25.00 Km", the same position Update would give.
        if (percent < 0.02f)
        {
            percent = 0.02f;
        }else if(percent>1)
        {
            percent = 1;
        }
        float curPosPer = m_PositionFirstInitY - (m_PerPos ) *(50 * percent-1);
        m_PosRectTrans.anchoredPosition = new Vector3(m_PosRectTrans.anchoredPosition.x,curPosPer);
        m_CurValueText.text = (50*percent).ToString("F2") + " Km";
       
    }
    
}
