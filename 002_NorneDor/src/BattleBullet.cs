using UnityEngine;
using NorneDor;


public class BattleBullet : MonoBehaviour {

    private GameObject m_CurBtn;
    

    void Awake()
    {

        // m_CurBtn is this component's own object, which the click listener is attached to.
        m_CurBtn = gameObject;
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
