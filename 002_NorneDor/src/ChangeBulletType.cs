using UnityEngine;

/// <summary>
/// Button that sends an ammo-change request for gun set 1 and the local player's seat.
/// </summary>
public class ChangeBulletType : MonoBehaviour
{
	public GameObject m_Btn;
	
	void Awake()
	{
		UGUIListener.Get(m_Btn).onClick = OnClickBtn;
	}
	void OnDestroy()
	{
		UGUIListener.Get(m_Btn).onClick = null;
	}
    void OnClickBtn(GameObject obj)
    {
        //要求変更
        MsgClass.Req_ChangeAmmoSet req_msg = new MsgClass.Req_ChangeAmmoSet();
        req_msg.gunSetID.Add(1);
        req_msg.seatID = ReceiveDataHandler.GetPlayerSeatId();
        NetManager.Send(req_msg, CToSEventCode.EC_Req_ChangeAmmoSet);
    }
}
