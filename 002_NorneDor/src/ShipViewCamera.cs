using UnityEngine;

/// <summary>
/// Lets the player look round the ship shown on the main menu: it sits on the pivot the main
/// camera (CamTrans) hangs from; a drag off the UI turns the pivot round the ship and moves the
/// camera between the ship's CamViewMinHeight and CamViewMaxHeight. SetShipViewRestart puts the
/// pivot on a ship's CamViewLocalPos; SetShipViewEnable turns the dragging on or off while other
/// panels move the camera. OnEnterCoating are the entries to the coating screen shown over the
/// ship view.
/// </summary>
public class ShipViewCamera : MonoBehaviour
{
    public Transform CamTrans;
    public GameObject[] OnEnterCoating;

    //degrees turned and height moved per pixel dragged
    public float RotateSpeed = 0.2f;
    public float HeightSpeed = 0.02f;

    private bool m_IsEnable = true;
    private bool m_IsTouchOverUI = false;
    private float m_MinHeight = 0f;
    private float m_MaxHeight = 0f;

    private TouchDownReponse OnTouchDown;
    private TouchMoveReponse OnTouchMove;

    void Awake()
    {
        OnTouchDown = new TouchDownReponse(OnDealTouchDown);
        OnTouchMove = new TouchMoveReponse(OnDealTouchMove);
    }

    void Update()
    {
        if (m_IsEnable)
        {
            Singleton<CommonFunc>.Instance.SendTouchEvent(OnTouchDown, null, OnTouchMove);
        }
    }

    public void SetShipViewEnable(bool isEnable)
    {
        m_IsEnable = isEnable;
    }

    /// <summary>
    /// The menu shows the ship at the world origin, so the pivot goes to CamViewLocalPos; the
    /// camera starts halfway up its height range, looking at the pivot.
    /// </summary>
    public void SetShipViewRestart(Wars_ObjectData shipInfo)
    {
        if (shipInfo == null)
        {
            return;
        }
        m_MinHeight = shipInfo.CamViewMinHeight;
        m_MaxHeight = shipInfo.CamViewMaxHeight;
        transform.position = shipInfo.CamViewLocalPos;
        transform.localEulerAngles = Vector3.zero;

        Vector3 camPos = CamTrans.localPosition;
        camPos.y = (m_MinHeight + m_MaxHeight) * 0.5f;
        CamTrans.localPosition = camPos;
        CamTrans.LookAt(transform);
    }

    private void OnDealTouchDown(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        m_IsTouchOverUI = isOverUI;
    }

    private void OnDealTouchMove(int id, int fingerId, Vector3 position, Vector3 deltaPos, bool isOverUI)
    {
        // A drag that began on the UI belongs to the UI.
        if (m_IsTouchOverUI)
        {
            return;
        }
        transform.Rotate(0f, deltaPos.x * RotateSpeed, 0f);

        Vector3 camPos = CamTrans.localPosition;
        camPos.y = Mathf.Clamp(camPos.y - deltaPos.y * HeightSpeed, m_MinHeight, m_MaxHeight);
        CamTrans.localPosition = camPos;
        CamTrans.LookAt(transform);
    }
}
