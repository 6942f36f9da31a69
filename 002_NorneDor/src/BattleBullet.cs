using UnityEngine;
using NorneDor;


public class BattleBullet : MonoBehaviour {

    private GameObject m_CurBtn;
    

    void Awake()
    {

        // m_CurBtn is private and never assigned in this class, so the listener is attached to
        // whatever object the field holds.
        UGUIListener.Get(m_CurBtn).onClick = OnClickBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(m_CurBtn).onClick = null;
    }

    void ShowBtnUI()
    {
        GetBullets();
    }


    void OnClickBtn(GameObject obj)
    {
    }


    void GetBullets()
    {
    }

}
