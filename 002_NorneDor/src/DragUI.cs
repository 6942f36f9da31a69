/*
 * Turns a joystick-style UI knob into speed and turning for NFLSceneManager.player. A press or
 * drag on the knob or its outer circle moves the knob to the pointer, clamped to radius m_MaxR.
 * Every frame the knob's offset is converted: its distance sets objectSpeed, upper positions steer
 * in proportion, and lower ones turn fully and reverse inside a cone around straight down. The
 * knob also follows an external slider through EventClass.OnSliderValueChange. Listeners are
 * registered only for the RockingBar operate type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragUI : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler 
{
	public RectTransform m_DragUIRectTrans;
	public RectTransform m_TempTrans;
	public RectTransform m_CanvasRectTrans;
	public float m_MaxR = 146.33f;
	public float m_BackSpeedRegionHalfAngle = 30;
    /// <summary>
    /// Static, so it is shared by all instances; each pointer handler that moves the knob sets it
    /// true, and nothing here resets it.
    /// </summary>
    public static bool m_IsFromClickChange = false;

    private bool m_IsDrag = false;

	public GameObject m_OutCircleUI;

	private bool m_IsDownDragUI = false;
	private bool m_IsDownOutCircleUI = false;

    /// <summary>
    /// True while the knob position comes from a negative slider value; any pointer input clears
    /// it.
    /// </summary>
    private bool m_IsSpeedFu = false;

    public Transform m_ParentTrans;

    /// <summary>
    /// Wiring depends on the operate type, but RemoveDelegate runs unconditionally in OnDisable and
    /// OnDestroy.
    /// </summary>
    void OnEnable()
    {
        ShipOperateType type = Singleton<CommonFunc>.Instance.GetCurShipOperateType();
        if(type == ShipOperateType.RockingBar)
        {
            AddDelegate();
        }
    }

    private void AddDelegate()
    {
        EventClass.OnSliderValueChange = OnSpeedSliderChange;
        UGUIListener.Get(gameObject).onDownData = OnDownDragUI;
        UGUIListener.Get(gameObject).onUpData = OnUpDragUI;
        UGUIListener.Get(m_OutCircleUI).onDownData = OnDownOutCircleUI;
        UGUIListener.Get(m_OutCircleUI).onUpData = OnUpOutCircleUI;

        UGUIListener2.Get(m_OutCircleUI).onBeginDrag = OnBeginDragOutCircle;
        UGUIListener2.Get(m_OutCircleUI).onDrag = OnDragOutCircle;
        UGUIListener2.Get(m_OutCircleUI).onEndDrag = OnEndDragOutCircle;
    }

    void OnDisable()
    {
        RemoveDelegate();
    }
    void OnDestroy()
    {
        RemoveDelegate();
    }

    private void RemoveDelegate()
    {
        EventClass.OnSliderValueChange = null;
        UGUIListener.Get(gameObject).onDownData = null;
        UGUIListener.Get(gameObject).onUpData = null;
        UGUIListener.Get(m_OutCircleUI).onDownData = null;
        UGUIListener.Get(m_OutCircleUI).onUpData = null;

        UGUIListener2.Get(m_OutCircleUI).onBeginDrag = null;
        UGUIListener2.Get(m_OutCircleUI).onDrag = null;
        UGUIListener2.Get(m_OutCircleUI).onEndDrag = null;
    }
    void OnBeginDragOutCircle(GameObject obj, PointerEventData data)
    {
        m_IsSpeedFu = false;
        if (m_DragUIRectTrans != null)
        {
            m_IsFromClickChange = true;
            SetDragUIPos(data);
            SetShipSpeedAndSlider();
        }
    }

    void OnDragOutCircle(GameObject obj, PointerEventData data)
    {
        m_IsSpeedFu = false;
        if (m_DragUIRectTrans != null)
        {
            m_IsFromClickChange = true;
            SetDragUIPos(data);
            SetShipSpeedAndSlider();
        }
    }

    void OnEndDragOutCircle(GameObject obj, PointerEventData data)
    {
        m_IsSpeedFu = false;
    }

    void OnDownDragUI(GameObject obj, PointerEventData data)
    {
        if (!m_IsDrag)
        {
            m_IsFromClickChange = true;
            SetDragUIPos(data);
            SetShipSpeedAndSlider();
            m_IsDownDragUI = true;
        }
    }
    void OnUpDragUI(GameObject obj, PointerEventData data)
    {
        m_IsDownDragUI = false;
    }
    void OnDownOutCircleUI(GameObject obj, PointerEventData data)
    {
        m_IsFromClickChange = true;
        SetDragUIPos(data);
        SetShipSpeedAndSlider();
        m_IsDownOutCircleUI = true;
    }
    void OnUpOutCircleUI(GameObject obj, PointerEventData data)
    {
        m_IsDownOutCircleUI = false;
    }
    void OnSpeedSliderChange(float speedValue)
    {
        // Positive values put the knob at value × m_MaxR along its current direction, or straight
        // up when it sits at the centre or came from a negative value; 0.5 with the default radius
        // gives about 73.2.
        if (speedValue > 0)
        {
            if (m_IsSpeedFu)
            {
                m_DragUIRectTrans.anchoredPosition = new Vector2(0, m_MaxR) * speedValue;
            }
            else
            {
                Vector2 vec2 = m_DragUIRectTrans.anchoredPosition.normalized;
                if (vec2 == Vector2.zero) vec2 = Vector2.up;
                m_DragUIRectTrans.anchoredPosition = vec2 * speedValue * m_MaxR;
            }
            m_IsSpeedFu = false;
        }
        else
        {
            // Zero or negative values put the knob straight down at -value × m_MaxR, so -0.4 gives
            // (0, -58.5).
            m_IsSpeedFu = true;
            m_DragUIRectTrans.anchoredPosition = new Vector2(0, -m_MaxR) * -speedValue;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_IsSpeedFu = false;
        if (m_DragUIRectTrans != null)
        {
            m_IsDrag = true;
            m_IsFromClickChange = true;
            SetDragUIPos(eventData);
            SetShipSpeedAndSlider();
        }
    }

    public void OnDrag(PointerEventData data)
    {
        m_IsSpeedFu = false;
        if (m_DragUIRectTrans != null)
        {
            m_IsDrag = true;
            m_IsFromClickChange = true;
            SetDragUIPos(data);
            SetShipSpeedAndSlider();
        }
    }
    public void OnEndDrag(PointerEventData data)
    {
        m_IsSpeedFu = false;
        m_IsDrag = false;
    }
    void SetDragUIPos(PointerEventData data)
    {
        Vector3 endPos = Vector3.zero;
        Vector2 worldPos = (data != null) ? data.position : new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_CanvasRectTrans, worldPos, null, out endPos))
        {
            m_TempTrans.position = endPos;
            m_TempTrans.localEulerAngles = Vector3.zero;
            // The sum of the temp and knob anchored positions is tested against the radius:
            // inside, the knob moves to the pointer's world point; outside, it is placed along
            // that sum's direction at m_MaxR.
            Vector2 vec2 = new Vector2(m_TempTrans.anchoredPosition.x + m_DragUIRectTrans.anchoredPosition.x, m_TempTrans.anchoredPosition.y + m_DragUIRectTrans.anchoredPosition.y);
            if (CheckCondition(vec2))
            {
                m_DragUIRectTrans.position = endPos;
                m_DragUIRectTrans.localEulerAngles = Vector3.zero;
            }
            else
            {
                m_DragUIRectTrans.anchoredPosition = vec2 / vec2.magnitude * m_MaxR;
                m_DragUIRectTrans.localEulerAngles = Vector3.zero;
            }
        }
    }
    bool CheckCondition(Vector2 argVec2)
    {
        // Squared lengths avoid a square root; a point exactly on the circle counts as outside and
        // is clamped.
        return argVec2.x * argVec2.x + argVec2.y * argVec2.y < m_MaxR * m_MaxR;
    }

	void Update () 
	{
		// Runs every frame, so speed and heading keep applying while the knob is held still.
		SetShipSpeedAndSlider();
	}
	void SetShipSpeedAndSlider()
	{
		if(NFLSceneManager.player != null)
		{
			float cameraEularY = Camera.main.transform.eulerAngles.y;
			float playerEularY = NFLSceneManager.player.transform.eulerAngles.y;
			// The parent is rotated by the camera yaw minus the ship yaw, so a camera at 90 and a
			// ship at 30 give a z rotation of 60.
			float curDegree = (cameraEularY - playerEularY);
            m_ParentTrans.localEulerAngles = new Vector3(m_ParentTrans.localEulerAngles.x, m_ParentTrans.localEulerAngles.y, curDegree);

			// In the upper half, speed is distance / m_MaxR, so a knob at (0, 73.2) gives about
			// 0.5.
			bool isSpeedAdd = m_DragUIRectTrans.anchoredPosition.y > 0.00001f;
			Vector2 vec2 = m_DragUIRectTrans.anchoredPosition.normalized;
			if (isSpeedAdd)
			{
				NFLSceneManager.player.objectSpeed = m_DragUIRectTrans.anchoredPosition.magnitude / m_MaxR;
			}
			else
			{
				// This is the angle from straight down in degrees; with the default half angle of
				// 30, a knob 20° from down gives negative speed and one 40° from down gives
				// positive speed.
				float addDegree = Mathf.Acos(Vector2.Dot(Vector2.down, vec2)) * 360.0f / (2 * Mathf.PI);
				bool isAddSpeed = addDegree < m_BackSpeedRegionHalfAngle;
				float operateSpeedType = isAddSpeed ? -1 : 1;
				NFLSceneManager.player.objectSpeed = operateSpeedType * m_DragUIRectTrans.anchoredPosition.magnitude / m_MaxR;
			}
			float turnAngleDirectToObjRotate = m_DragUIRectTrans.anchoredPosition.x > 0.00001f ? 1 : (m_DragUIRectTrans.anchoredPosition.x < -0.00001f ? -1 : 0);
			if(isSpeedAdd)
			{
				// Upper positions scale turning by the sine of the angle from up, so 30° gives 0.5
				// and straight sideways gives about 1; lower positions turn at full strength, as
				// given by the sign from x.
				NFLSceneManager.player.turnAngle = Mathf.Sin(Mathf.Acos(Vector2.Dot(Vector2.up, vec2))) * turnAngleDirectToObjRotate;
			}
			else
			{
				NFLSceneManager.player.turnAngle = turnAngleDirectToObjRotate;
			}
            if(EventClass.OnDragUIPosChange != null)
            {
                EventClass.OnDragUIPosChange(NFLSceneManager.player.objectSpeed);
            }
		}
	}
}
