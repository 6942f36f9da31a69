/*
 * On start, activates only the object whose index equals the player's current ship operate type as
 * an int, and deactivates the rest.
 */
using UnityEngine;
/***操作方式不同的情况，第一次加载战斗场景的时候，根据玩家选择的操作方式人，激活相应的UI***/
public class InitShipOperateType : MonoBehaviour
{
	public GameObject[] m_OperateTypeObjs;
	void Start () 
	{
		int curOperateType=(int)Singleton<CommonFunc>.Instance.GetCurShipOperateType ();
		for (int i = 0; i < m_OperateTypeObjs.Length; i++)
		{
			m_OperateTypeObjs [i].SetActive (i == curOperateType);
		}
	}
	}
