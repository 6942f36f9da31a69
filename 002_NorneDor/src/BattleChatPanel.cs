/*
 * Hooks the chat button so it opens the send panel and hides the battle message panel, and on
 * Start restores that panel's visibility from a saved PlayerPrefs flag.
 */
using UnityEngine;

public class BattleChatPanel : MonoBehaviour {
    public GameObject openChatBn;
    private int param = -1;

    private void Awake()
    {
        UGUIListener.Get(openChatBn).onClick = OnOpenChatBnClick;
        // Battle chat entries are cleared each time this panel wakes.
        Wars_Values.p_data.ansChatsForBattle.Clear();
    }
    private void Start()
    {
        Init();
    }
    private void OnDestroy()
    {
        UGUIListener.Get(openChatBn).onClick = null;
    }
    private void OnOpenChatBnClick(GameObject ob)
    {
        UIManager.ins.GetCompByName<SendMsgPanel>("SendMsgPanel").SetVisible(true);
        UIManager.ins.GetCompByName<SMSPanel>("SMSPanelForBattle").SetVisible(false);
    }
    private void Init()
    {
        // With no saved key, or a value other than 0 or 1, the panel's visibility is left
        // unchanged.
        if (PlayerPrefs.HasKey("NFLBattleChat"))
        {
            param = PlayerPrefs.GetInt("NFLBattleChat");
            if (param == 1)
            {
                UIManager.ins.SetUIVisible<SMSPanel>("SMSPanelForBattle", true);
            }
            else if (param == 0)
            {
                UIManager.ins.SetUIVisible<SMSPanel>("SMSPanelForBattle", false);
            }
        }
    }
}
