using UnityEngine;
using UnityEngine.UI;
using NorneDor;

/// <summary>
/// The first-nation choice a named player without a ship gets on the main menu. NationBtns[i] is
/// the nation whose NationCfg id is i, labelled by NationNames[i]. Choosing one asks the server to
/// move the player's progress on to SELECT_NATION (Req_UpdatePlayerProgress; the server checks
/// the target) and closes the panel; MainMenuPanel takes the answer. The request has no field for
/// the nation itself.
/// </summary>
public class FirstNationPanel : BaseUIClass
{
    public GameObject[] NationBtns;
    public Text[] NationNames;

    void Awake()
    {
        for (int i = 0; i < NationBtns.Length; i++)
        {
            UGUIListener.Get(NationBtns[i]).onClick = OnClickNationBtn;
            NationCfg cfg = CfgMgr.Instance.GetFromUniqueDic<NationCfg>(CfgType.Nation, i);
            if (cfg != null && i < NationNames.Length)
            {
                NationNames[i].text = cfg.Name;
            }
        }
    }

    void OnDestroy()
    {
        for (int i = 0; i < NationBtns.Length; i++)
        {
            UGUIListener.Get(NationBtns[i]).onClick = null;
        }
    }

    private void OnClickNationBtn(GameObject obj)
    {
        MsgClass.Req_UpdatePlayerProgress req = new MsgClass.Req_UpdatePlayerProgress();
        req.targetProgress = (int)PlayerData.PROGRESS.SELECT_NATION;
        NetManager.Send(req, CToSEventCode.UpdatePlayerProgress);
        SetVisible(false);
    }
}
