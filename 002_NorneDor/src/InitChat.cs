/*
 * On start, applies a saved PlayerPrefs choice to the menu chat bar and lights the unread prompt
 * when any chat channel is flagged.
 */
using UnityEngine;
using UnityEngine.UI;
using MsgClass;

public class InitChat : MonoBehaviour
{
    public GameObject prompt;
    private int param = -1;
    void Awake()
    {
    }
    void Start()
    {
        if (PlayerPrefs.HasKey("NFLMenuChat"))
        {
            param = PlayerPrefs.GetInt("NFLMenuChat");
            // 1 shows the bar and 0 hides it. Any other value, or no saved key, leaves it as it
            // is.
            if (param == 1)
            {
                UIManager.ins.SetUIVisible<SMSPanel>("SMSPanelForMenu", true);
            }
            else if (param == 0)
            {
                UIManager.ins.SetUIVisible<SMSPanel>("SMSPanelForMenu", false);
            }
        }
        ShowRedPrompt();
    }

    //九个聊天频道上是否有未读信息
    void ShowRedPrompt()
    {
        for (int i = 0; i < Wars_Values.p_data.chatChannelStates.Length; i++)
        {
            if (Wars_Values.p_data.chatChannelStates[i] == true)
            {
                if (prompt != null)
                {
                    prompt.SetActive(true);
                }
                // One flagged channel is enough. The prompt is never switched off here.
                return;
            }
        }
    }
    void Update()
    {
    }
}
