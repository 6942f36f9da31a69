/*
 * Clicking this object opens BattleSettingPanel through UIManager; the click handler is set in
 * Awake and cleared on destroy.
 */
using UnityEngine;

public class ExitBattle : MonoBehaviour
{
	public GameObject SystemMenu;
	public GameObject SystemMenuBK;
	public GameObject Exit;
	public GameObject RetrurnGame;

	public Wars_SceneManage m_SceneManage;

	void Awake ()
	{
		UGUIListener.Get(gameObject).onClick = _onMoreClick;
	}
	
	void Update ()
	{
	}
	void OnDestroy()
	{
		UGUIListener.Get(gameObject).onClick = null;
	}
	void _onMoreClick(GameObject obj)
	{
		UIManager.ins.SetUIVisible<BattleSettingPanel>("BattleSettingPanel",true);	
	}
}
