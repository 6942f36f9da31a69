/*
 * Provides a filter bar with two groups of three toggles. Awake fills the titles and six labels
 * from the string table. It also wires each toggle to broadcast ClickSelectPanelLeft or
 * ClickSelectPanelRight with an index from 1 to 3 and the toggle's new value. Listeners learn the
 * chosen filter only through these events.
 */
using UnityEngine;
using UnityEngine.UI;

public class MidSelectPanel : MonoBehaviour
{
    public Text LeftTittle;
    public Text RightTittle;

    public Toggle LeftToggleAll;
    public Toggle LeftToggleHas;
    public Toggle LeftToggleNotHas;

    public Toggle RightToggleAll;
    public Toggle RightToggleForever;
    public Toggle RightToggleTimeLimit;

    /// <summary>
    /// Awake writes indices 0 to 5, the first three for the left group and the last three for the
    /// right, so at least six labels are needed.
    /// </summary>
    public Text[] BtnLabel;
    void Awake()
    {
      
        LeftToggleAll.onValueChanged.AddListener(OnLeftToggleAll);
        LeftToggleHas.onValueChanged.AddListener(OnLeftToggleHas);
        LeftToggleNotHas.onValueChanged.AddListener(OnLeftToggleNotHas);


        RightToggleAll.onValueChanged.AddListener(OnRightToggleAll);
        RightToggleForever.onValueChanged.AddListener(OnRightToggleForever);
        RightToggleTimeLimit.onValueChanged.AddListener(OnRightToggleTimeLimit);


        LeftTittle.text = "<size=36>" + Wars_Values.stringsDic[15006] + "</size>";
        RightTittle.text = "<size=36>" + Wars_Values.stringsDic[15007] + "</size>";

        BtnLabel[0].text = "<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15002] + "</size></color>";
        BtnLabel[1].text = "<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15003] + "</size></color>";
        BtnLabel[2].text = "<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15004] + "</size></color>";

        BtnLabel[3].text = "<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15002] + "</size></color>";
        BtnLabel[4].text = "<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15000] + "</size></color>";
        BtnLabel[5].text = "<color=#c8d7de><size=32>" + Wars_Values.stringsDic[15005] + "</size></color>";
    }

    /// <summary>
    /// Only shows the panel; the listeners and labels were set once in Awake.
    /// </summary>
    public void Init()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Index 1 of the left group broadcasts only when switched on. The other five toggles also
    /// report being switched off.
    /// </summary>
    void OnLeftToggleAll(bool IsOn)
    {
        if(IsOn)
        {
            MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSelectPanelLeft, 1, IsOn);
        }
        
    }
    void OnLeftToggleHas(bool IsOn)
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSelectPanelLeft, 2, IsOn);
    }
    void OnLeftToggleNotHas(bool IsOn)
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSelectPanelLeft, 3, IsOn);
    }



    /// <summary>
    /// The right group uses the same indices 1 to 3 as the left; the event name tells the two
    /// groups apart.
    /// </summary>
    void OnRightToggleAll(bool IsOn)
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSelectPanelRight, 1, IsOn);
    }
    void OnRightToggleForever(bool IsOn)
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSelectPanelRight, 2, IsOn);
    }
    void OnRightToggleTimeLimit(bool IsOn)
    {
        MesgerEvent.SendMessageEvt(MesgerEvent.EventEnum.ClickSelectPanelRight, 3, IsOn);
    }

}
