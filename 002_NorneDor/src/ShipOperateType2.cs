/*
 * Turns a circular drag on a UI region into a steering input for the player ship. Each drag step
 * measures the signed angle between the previous and current pointer directions from the region's
 * center. That angle spins a dial image and is added to a clamped total, which becomes the
 * player's turnAngle in the range -1 to 1. Begin-drag seeds the previous direction, drag advances
 * it, and end-drag zeros the turn input. On the first Update after each enable, the ship speed is
 * set to full ahead, and every frame the ship icon and blue arrow are oriented from the camera
 * yaw.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;

public class ShipOperateType2 : MonoBehaviour
{
	[SerializeField]
    private RectTransform m_DragRegionTrans;//各艘船的拖拽区域transform

    [SerializeField]
    private Transform m_ImageTrans;//中心旋转transform

    [SerializeField]
    private Transform m_BlueImageTrans;//蓝箭头的transform，用于显示主视角的方向

    [SerializeField]
    private Transform m_ShipImageTrans;//船图标的transform，用于旋转对应的船图标
    
    /// <summary>
    /// Accumulated dial rotation in degrees, used only for the image. The wrapping in onDrag keeps
    /// it within about ±3600.
    /// </summary>
    private float m_UIRoatedAngle;

    /// <summary>
    /// Clamped to ±m_MaxAngle on every drag step and reset to 0 when the drag ends.
    /// </summary>
    private float m_RealRotateAngle;//真正的角度值，最大值与ship或wars的maxturnangle有关	

    private Vector2 m_CurPos = Vector3.zero;

    private Vector2 m_LastPos = Vector2.zero;

    public float m_MaxAngle = 360;//中间橙色图标最大角度

    private const float MDragMinDelta = 0.1f;//拖拽速度的下限值，不然会导致船的拖拽角度无效
    
    /// <summary>
    /// Reset in OnEnable so that Update re-applies the starting speed after each re-enable.
    /// </summary>
    private bool m_IsFirstRun = true;

    private void Start()
    {
        AddDelegate();
    }

    private void AddDelegate()
    {
        UGUIListener2.Get(m_DragRegionTrans.gameObject).onBeginDrag = onBeginDrag;
        UGUIListener2.Get(m_DragRegionTrans.gameObject).onDrag = onDrag;
        UGUIListener2.Get(m_DragRegionTrans.gameObject).onEndDrag = onEndDrag;
    }

    private void RemoveDelegate()
    {
        UGUIListener2.Get(m_DragRegionTrans.gameObject).onBeginDrag = null;
        UGUIListener2.Get(m_DragRegionTrans.gameObject).onDrag = null;
        UGUIListener2.Get(m_DragRegionTrans.gameObject).onEndDrag = null;
    }

    private void OnDestroy()
    {
        RemoveDelegate();
    }

    private void OnEnable()
    {
        m_IsFirstRun = true;
    }

    private void onBeginDrag(GameObject obj, PointerEventData data)
    {
        // Unity gives mouse events negative pointer IDs, so on Android only real touches steer.
        if (Application.platform == RuntimePlatform.Android && data.pointerId < 0)
            return;
        // The null camera maps screen points as for an overlay canvas. Normalizing keeps only the
        // direction from the region's pivot, so drag radius does not matter.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_DragRegionTrans, data.position, null, out m_LastPos);
        m_LastPos = m_LastPos.normalized;
    }

    private void onDrag(GameObject obj, PointerEventData data)
    {
        if (Application.platform == RuntimePlatform.Android && data.pointerId < 0)
            return;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_DragRegionTrans, data.position, null, out m_CurPos);
        m_CurPos = m_CurPos.normalized;
        // Between unit vectors, a chord of 0.1 is about 5.7 degrees. m_LastPos only advances
        // inside this branch, so small moves add up until they pass the threshold.
        if ((m_CurPos - m_LastPos).magnitude > MDragMinDelta)
        {
            // The z sign of the cross product gives the rotation sense. For example, going from
            // (1,0) to (0,1) gives z = 1, which is counter-clockwise and yields a positive delta.
            Vector3 product = Vector3.Cross(new Vector3(m_LastPos.x, m_LastPos.y, 0), new Vector3(m_CurPos.x, m_CurPos.y, 0));
            product = product.normalized;
            // Acos of the dot product is the unsigned angle from 0 to 180 degrees, converted from
            // radians. For (1,0) to (0,1), that is +90.
            float delta = ((product.z > 0.0001f) ? 1 : -1) * Mathf.Acos(Vector2.Dot(m_LastPos, m_CurPos)) * 180.0f / 3.14159f;
			//get ui rotation
			m_UIRoatedAngle += delta;
			// Whole turns are removed past ±3600. For 4000, the excess is 400, so times = 1 and
			// 720 is subtracted, giving 3280. The cast to int happens before the division.
			if (Mathf.Abs (m_UIRoatedAngle) > 3600) 
			{
				if (m_UIRoatedAngle > 0.0001f)
				{
					float tempAngle = m_UIRoatedAngle - 3600;
					int times = (int)tempAngle/360;
					m_UIRoatedAngle = m_UIRoatedAngle - (times + 1) * 360;
				}
				else
				{
					// Mirror of the positive case on the absolute value. For example, -3700
					// becomes -3340.
					float tempAngle = Mathf.Abs (m_UIRoatedAngle);
					float diffAngle = tempAngle - 3600;
					int times = (int)diffAngle/360;
					tempAngle = tempAngle - (times + 1) * 360;
					m_UIRoatedAngle = - tempAngle;
				}
			}
            m_ImageTrans.localEulerAngles = new Vector3(0, 0, m_UIRoatedAngle);
            m_LastPos = m_CurPos;
			// Counter-clockwise drags raise this angle, and the sign is flipped for turnAngle.
			// With m_MaxAngle 360 and an angle of 180, turnAngle is -0.5.
			m_RealRotateAngle = Mathf.Clamp(m_RealRotateAngle + delta, -m_MaxAngle, m_MaxAngle);
			NFLSceneManager.player.turnAngle = Mathf.Clamp(-m_RealRotateAngle/m_MaxAngle, -1, 1);
		}
    }

    private void onEndDrag(GameObject obj, PointerEventData data)
    {
        if (Application.platform == RuntimePlatform.Android && data.pointerId < 0)
            return;
        Vector2 m_FinalPos = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_DragRegionTrans, data.position, null, out m_FinalPos);
        // Releasing centers the rudder and clears the stored positions, so the next drag starts
        // fresh. The dial image keeps its rotation.
        NFLSceneManager.player.turnAngle = 0;
        m_CurPos = Vector2.zero;
        m_LastPos = Vector2.zero;
        m_RealRotateAngle = 0;
    }



    private void Update()
    {
        if (NFLSceneManager._instance != null && NFLSceneManager.player != null)
        {
            if(m_IsFirstRun)
            {
                m_IsFirstRun = false;
                // Starts at full ahead and broadcasts that speed, so listeners such as the speed
                // slider match it.
                NFLSceneManager.player.objectSpeed = 1.0f;
                if (EventClass.OnDragUIPosChange != null)
                {
                    EventClass.OnDragUIPosChange(NFLSceneManager.player.objectSpeed);
                }
            }

            //更新小船图标的方向
            //更新蓝色箭头图标的方向
            float angle = Camera.main.transform.eulerAngles.y - NFLSceneManager.player.transform.eulerAngles.y;
            // Ship icon z-rotation is camera yaw minus ship yaw, so the icon shows the ship's
            // heading relative to the view.
            m_ShipImageTrans.localEulerAngles = new Vector3(m_ShipImageTrans.localEulerAngles.x, m_ShipImageTrans.localEulerAngles.y, angle);
            // Blue arrow follows the camera yaw alone.
            m_BlueImageTrans.localEulerAngles = new Vector3(m_BlueImageTrans.localEulerAngles.x, m_BlueImageTrans.localEulerAngles.y, Camera.main.transform.eulerAngles.y);
        }
    }
}
