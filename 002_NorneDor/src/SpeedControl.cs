/*
 * Maps a 0..1 slider to engine speed, with m_ZeroSpeedValue (0.6) as the stop point. Slider values
 * below 0.6 mean forward, reaching full ahead at 0, and values above 0.6 mean reverse, reaching
 * full astern at 1. OnDragUIPosChange turns broadcast speeds into slider positions. Slider changes
 * either write the player's objectSpeed or forward the speed through
 * EventClass.OnSliderValueChange, depending on operate mode. Update shows the true speed and sizes
 * the forward and reverse power bars.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpeedControl : MonoBehaviour {

	public bool m_IsInTutorial;

	public Slider m_SpeedSlider;

	public RectTransform m_DragUITrans;

	public Text m_TrueSpeedText;

    public RectTransform m_UpSpeedBarTrans;//向上表示前进的能量条rectTransform
    public RectTransform m_DownSpeedBarTrans;//向下表示后退的能量条rectTransform

    private const float m_UpMaxHeight = 190.5f;
    private const float m_UpMinHeight = 0.0f;
    private const float m_DownMaxHeight = 134.2f;
    private const float m_DownMinHeight = 0.0f;

    private float m_ZeroSpeedValue = 0.6f;

	void Awake () 
	{
		m_SpeedSlider.onValueChanged.AddListener((float a)=>
			{
				OnSliderValueChange();
			});
		EventClass.OnDragUIPosChange += OnDragUIPosChange;
		// Starts at the stop position.
		m_SpeedSlider.value = 0.6f;
	}


    void OnDestroy()
    {
        m_SpeedSlider.onValueChanged.RemoveAllListeners();
        EventClass.OnDragUIPosChange -= OnDragUIPosChange;
    }

	/// <summary>
	/// Setting the slider value raises onValueChanged when the value changes, so this also runs
	/// OnSliderValueChange with the converted speed.
	/// </summary>
	void OnDragUIPosChange (float speedValue) 
	{
		if (speedValue > 0.00001f) 
		{
			// Speed 0.5 gives a slider value of 0.3. Speed -0.5 gives 0.8. A speed within ±0.00001
			// snaps to 0.6.
			m_SpeedSlider.value = (1 - speedValue) * m_ZeroSpeedValue;
		} 
		else if (speedValue < -0.00001f) 
		{
			m_SpeedSlider.value = m_ZeroSpeedValue + (- speedValue) * (1 - m_ZeroSpeedValue);
		}
		else
		{
			m_SpeedSlider.value = m_ZeroSpeedValue;
		}
	}

    void OnSliderValueChange()
    {
        if (NFLSceneManager.player == null)
        {
            return;
		}
		float tempSpeedValue = 0;
		// Inverse of OnDragUIPosChange. A slider value of 0.3 gives speed 0.5, and 0.8 gives -0.5.
		if (m_SpeedSlider.value <= m_ZeroSpeedValue) {
			tempSpeedValue = 1 - m_SpeedSlider.value / m_ZeroSpeedValue;
		}
		else
		{
			tempSpeedValue = - (m_SpeedSlider.value - m_ZeroSpeedValue) / (1 - m_ZeroSpeedValue);
		}
		// The tutorial always uses Button mode.
		ShipOperateType tempOperateType = ShipOperateType.Button;
		if (!m_IsInTutorial) {
			tempOperateType = Singleton<CommonFunc>.Instance.GetCurShipOperateType();
		}
		if (tempOperateType == ShipOperateType.Button || tempOperateType == ShipOperateType.Rudder) 
		{
			NFLSceneManager.player.objectSpeed =  tempSpeedValue;
		} 
		else if (tempOperateType == ShipOperateType.RockingBar) 
		{
			// DragUI.m_IsFromClickChange suppresses one re-broadcast and is cleared on every pass.
			if (!DragUI.m_IsFromClickChange) {
				if (EventClass.OnSliderValueChange != null) 
				{
					EventClass.OnSliderValueChange (tempSpeedValue);
				}
			}
			DragUI.m_IsFromClickChange = false;
		}
    }

	public void SetTargetSpeed (float targetSpeed) 
	{
		if (NFLSceneManager.player == null)
		{
			return;
		}
		float tempPowerValue = NFLSceneManager.player.gameObject.GetComponent<Wars_ShipManager>().SetShipSpeedUnderMaxSpeed(targetSpeed);
		// Positive power moves the slider below 0.6, for example 1 to 0. Power at or below 0.001
		// uses its magnitude on the reverse side, for example -1 to 1.
		if (tempPowerValue > 0.001f) {
			m_SpeedSlider.value =  m_ZeroSpeedValue - tempPowerValue * m_ZeroSpeedValue;
		} else {
			float tempPower = Mathf.Abs(tempPowerValue);
			m_SpeedSlider.value =  m_ZeroSpeedValue + (1 - m_ZeroSpeedValue) * tempPower;
		}
		ShipOperateType tempOperateType = ShipOperateType.Button;
		if (!m_IsInTutorial) {
			tempOperateType = Singleton<CommonFunc>.Instance.GetCurShipOperateType();
		}
		// Only Button mode writes objectSpeed here. Every other mode, Rudder included, goes
		// through the event.
		if (tempOperateType == ShipOperateType.Button) 
		{
			NFLSceneManager.player.objectSpeed = tempPowerValue;
		} 
		else 
		{
			if (!DragUI.m_IsFromClickChange) {
				if (EventClass.OnSliderValueChange != null) 
				{
					EventClass.OnSliderValueChange (tempPowerValue);
				}
			}
			DragUI.m_IsFromClickChange = false;
		}
	}

    void Update()
    {
		if (NFLSceneManager.player != null) {
			m_TrueSpeedText.text = NFLSceneManager.player.trueSpeed.ToString ("F1");

			float tempPower = NFLSceneManager.player.shipManager.GetEnginePower ();
			// Out-of-range power is logged, then clamped for the bars.
			if (Mathf.Abs(tempPower) > 1.01f)
			{
				Debug.LogError ("错误:船的速度范围不在-1到1");
			}

			if (tempPower > 0.0001f) {
				float realPower = Mathf.Clamp (tempPower, 0, 1);
				// Power 0.5 gives a forward bar height of 95.25. Power -0.5 gives a reverse bar
				// height of 67.1.
				float height = m_UpMinHeight + realPower * m_UpMaxHeight;
				m_UpSpeedBarTrans.sizeDelta = new Vector2 (m_UpSpeedBarTrans.sizeDelta.x, height);
				m_DownSpeedBarTrans.sizeDelta = new Vector2 (m_DownSpeedBarTrans.sizeDelta.x, 0);
			} else {
				float realPower = Mathf.Clamp (tempPower, -1, 0);
				float height = m_DownMinHeight + Mathf.Abs(realPower) * m_DownMaxHeight;
				m_DownSpeedBarTrans.sizeDelta = new Vector2 (m_DownSpeedBarTrans.sizeDelta.x, height);
				m_UpSpeedBarTrans.sizeDelta = new Vector2 (m_UpSpeedBarTrans.sizeDelta.x, 0);
			}
		}
    }
}
