/*
 * Drives ship speed and rudder from ten UI buttons. It is active only in Button operate mode,
 * which the tutorial always uses. Indices 0, 3 and 6 step the rudder one way on press, and 2, 5
 * and 8 step it the other way. Hovering over index 1, 4, 7 or 9 changes speed immediately, then
 * repeats every interval seconds from Update until the pointer exits. Speed changes are clamped to
 * -1..1 and broadcast through EventClass.OnDragUIPosChange. The SpeedControl slider is locked
 * while a hover button is active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShipSpeedControl2 : MonoBehaviour
{
    public GameObject[] m_SpeedBtns;//10个用于控制速度的按钮数组
    private SpeedControl m_SpeedControl;
    public float m_KeySpeedChange = 0.8f;
    public float m_KeyAngleChange = 10.0f;//+-10度 change angle
    public float m_OnceSpeedChange = 0.02f;//点击一下速度按钮改变的速度值
    public float m_OnceAngleChange = 0.02f;//点击一下速度按钮改变的角度值
    public float interval = 0.1f; // interval seconds
    public bool m_IsInTutorial;
    private ShipOperateType m_CurOperateType;
    private bool m_IsEnterBtn;
    private float lastInvokeTime;
    private float m_TempSpeed, m_TempAngle;
    private bool m_IsFirstRun = true;
    /// <summary>
    /// Shared by press and hover handlers. CheckClick repeats SetSpeed with whichever index was
    /// stored last.
    /// </summary>
    public int m_LastClickBtnIndex = -1;
    private void OnEnable()
    {
        if (m_IsInTutorial)
        {
            m_CurOperateType = ShipOperateType.Button;
        }
        else
        {
            m_CurOperateType = Singleton<CommonFunc>.Instance.GetCurShipOperateType();
        }       
        // Delegates are attached only in Button mode. OnDisable removes them, so each enable
        // attaches them once.
        if(m_CurOperateType == ShipOperateType.Button)
        {
            m_IsFirstRun = true;
            AddDelegate();
        }

    }

    private void AddDelegate()
    {
        // With any count other than ten, no button gets a handler.
        if (m_SpeedBtns.Length != 10)
        {
            DebugHandler.LogError("错误:控制船速度的按钮数量不为10");
            return;
        }
        for (int i = 0; i < m_SpeedBtns.Length; i++)
        {
            // Picks indices 0, 2, 3, 5, 6 and 8 as rudder press buttons. Indices 1, 4, 7 and 9
            // fall to the hover branch.
            if ((i % 3 == 0 || i % 3 == 2) && i != 9)
            {
                // Stores the index on the button; handlers read it back with UIContext.Get<int>.
                UIContext.Attach(m_SpeedBtns[i], i);
                UGUIListener.Get(m_SpeedBtns[i]).onDown += OnClickBtn;
            }
            else
            {
                UIContext.Attach(m_SpeedBtns[i], i);
                UGUIListener.Get(m_SpeedBtns[i]).onEnterData = OnEnterBtn;
                UGUIListener.Get(m_SpeedBtns[i]).onExitData = OnExitBtn;
            }
        }
    }


    private void RemoveDelegate()
    {
        for (int i = 0; i < m_SpeedBtns.Length; i++)
        {
            if ((i % 3 == 0 || i % 3 == 2) && i != 9)
            {
                UGUIListener.Get(m_SpeedBtns[i]).onDown -= OnClickBtn;
            }
            else
            {
                UGUIListener.Get(m_SpeedBtns[i]).onEnterData = null;
                UGUIListener.Get(m_SpeedBtns[i]).onExitData = null;
            }
        }
    }

    private void OnDisable()
    {
        RemoveDelegate();
    }

    private void OnDestroy()
    {
        RemoveDelegate();
    }

    private void Update()
    {
        if(m_CurOperateType != ShipOperateType.Button)
        {
            return;
        }
        if (NFLSceneManager._instance != null && NFLSceneManager.player != null)
        {
            if (m_CurOperateType == ShipOperateType.Button && m_IsFirstRun)
            {
                m_IsFirstRun = false;
                NFLSceneManager.player.objectSpeed = 1.0f;
                if (EventClass.OnDragUIPosChange != null)
                {
                    EventClass.OnDragUIPosChange(NFLSceneManager.player.objectSpeed);
                }
            }
            // With interval 0.1 and m_OnceSpeedChange 0.02, holding the pointer over a button
            // moves speed by about 0.2 per second.
            if(m_IsEnterBtn && Time.time - lastInvokeTime > interval)
            {
                CheckClick();
                lastInvokeTime = Time.time;
            }
        }
    }

    private void OnClickBtn(GameObject obj)
    {
        m_LastClickBtnIndex = UIContext.Get<int>(obj);
        // Left column steps turnAngle down through 0.5, 0, -0.5 and -1. For example, 0.3 becomes
        // 0, and 0 becomes -0.5. A value of -1 or below matches no branch and stays.
        if(m_LastClickBtnIndex % 3 == 0 && m_LastClickBtnIndex != 9)
        {
            if (NFLSceneManager.player.turnAngle > 0.5001f)
            {
                NFLSceneManager.player.turnAngle = 0.5f;
            }
            else if (NFLSceneManager.player.turnAngle > 0.0001f && NFLSceneManager.player.turnAngle <= 0.5001f)
            {
                NFLSceneManager.player.turnAngle = 0;
            }
            else if (NFLSceneManager.player.turnAngle > -0.4999f && NFLSceneManager.player.turnAngle <= 0.0001f)
            {
                NFLSceneManager.player.turnAngle = -0.5f;
            }
            else if (NFLSceneManager.player.turnAngle > -1.0f && NFLSceneManager.player.turnAngle <= -0.4999000000025262f)
            {
                NFLSceneManager.player.turnAngle = -1;
            }
        }

        // Right column mirrors this upward. For example, -0.3 becomes 0, and 0.6 becomes 1. Values
        // of 0.9999 and above stay.
        if (m_LastClickBtnIndex % 3 == 2)
        {
            if (NFLSceneManager.player.turnAngle < -0.5001f)
            {
                NFLSceneManager.player.turnAngle = -0.5f;
            }
            else if (NFLSceneManager.player.turnAngle >= -0.5001f && NFLSceneManager.player.turnAngle < -0.0001f)
            {
                NFLSceneManager.player.turnAngle = 0;
            }
            else if (NFLSceneManager.player.turnAngle >= -0.0001f && NFLSceneManager.player.turnAngle < 0.4999f)
            {
                NFLSceneManager.player.turnAngle = 0.5f;
            }
            else if (NFLSceneManager.player.turnAngle >= 0.4999f && NFLSceneManager.player.turnAngle < 0.9999f)
            {
                NFLSceneManager.player.turnAngle = 1;
            }
        }

    }

    private void OnEnterBtn(GameObject obj, PointerEventData data)
    {
        // Mouse-style negative pointer IDs are ignored here on every platform.
        if (data.pointerId < 0)
        {
            return;
        }
        if (NFLSceneManager.player == null)
        {
            return;
        }
        // The SpeedControl lookup is cached on first use. Disabling the slider keeps it from being
        // dragged while the button drives speed.
        if (m_SpeedControl == null)
        {
            m_SpeedControl = UIManager.ins.GetCompByName<SpeedControl>("SpeedControl");
            if (m_SpeedControl != null)
            {
                m_SpeedControl.m_SpeedSlider.interactable = false;
            }
        }
        else
        {
            m_SpeedControl.m_SpeedSlider.interactable = false;
        }
        // Only the first enter applies a step. Setting lastInvokeTime makes the first repeat wait
        // one full interval.
        if(!m_IsEnterBtn)
        {
            m_IsEnterBtn = true;
            m_LastClickBtnIndex = UIContext.Get<int>(obj);        
            SetSpeed(m_LastClickBtnIndex);
            lastInvokeTime = Time.time;
        }
    }

    private void SetSpeed(int index)
    {
        // Indices below 3 and index 4 accelerate, 3 and 5 do nothing, and 6 to 9 decelerate. Of
        // the hover buttons, this means 1 and 4 speed up while 7 and 9 slow down.
        if (index < 3)//加速
        {
            SetShipSpeed(1);
        }
        else if (index < 6)
        {
            if (index == 4)
            {
                SetShipSpeed(1);
            }
        }
        else if (index <= 9)//减速
        {
            SetShipSpeed(-1);
        }
    }



    private void SetShipSpeed(int direction)
    {
        m_TempSpeed = NFLSceneManager.player.objectSpeed;
        m_TempSpeed = m_TempSpeed + direction * m_OnceSpeedChange;
        // For example, 0.99 + 0.02 = 1.01, which is clamped to 1.
        m_TempSpeed = Mathf.Clamp(m_TempSpeed, -1.0f, 1.0f);
        NFLSceneManager.player.objectSpeed = m_TempSpeed;
        if (EventClass.OnDragUIPosChange != null)
        {
            EventClass.OnDragUIPosChange(NFLSceneManager.player.objectSpeed);
        }
    }

    private void OnExitBtn(GameObject obj, PointerEventData data)
    {
        if (data.pointerId < 0)
        {
            return;
        }
        // The slider is re-enabled before the player null check, so it is restored even without a
        // player.
        if (m_SpeedControl == null)
        {
            m_SpeedControl = UIManager.ins.GetCompByName<SpeedControl>("SpeedControl");
            if (m_SpeedControl != null)
            {
                m_SpeedControl.m_SpeedSlider.interactable = true;
            }
        }
        else
        {
            m_SpeedControl.m_SpeedSlider.interactable = true;
        }
        if (NFLSceneManager.player == null)
        {
            return;
        }
        if(m_IsEnterBtn)
        {
            // Clearing the flag stops Update from calling CheckClick.
            m_IsEnterBtn = false;
            CancelInvoke("CheckClick");
        }
    }



    private void CheckClick()
    {
        if (NFLSceneManager.player == null)
        {
            return;
        }
        // Repeats the last step only while a hover is active.
        if (m_IsEnterBtn)
        {
            SetSpeed(m_LastClickBtnIndex);
        }
    }
}
