/*
 * Fills the officer dialog panel that every tutorial step uses. Each step calls SetOfficer with a
 * position index and two string keys. The dialog and tip texts are looked up in the shared
 * Wars_Values.stringsDic table and written to the Content and Tip labels.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//教学过程中长官的对话框的控制

public class OfficerPanelCtrl : MonoBehaviour
{
    //军官面板的位置 方便使用 先写死
    /// <summary> 
    /// 中间 中右
    /// </summary>
    public List<Vector2> OfficerPosList;
    public List<string> OfficerDialogList = new List<string>();
    public Text Content;
    public List<string> TutorialTipList = new List<string>();
    public RectTransform officerPanel_RectTrans;
    public Text Tip;
        

    void Awake()
    {
       
    }

    void Start()
    {

    }

    /// <summary>
    /// 设置文本
    /// </summary>
    void SetOfficerContent(int DialogIndex, int TipIndex)
    {
        // When a key is missing, TryGetValue sets Line to null, so reusing Line for the tip lookup
        // never carries the dialog text over; for example, if key 4503 is absent, Tip.text becomes
        // null even though the dialog was found.
        string Line;
        Wars_Values.stringsDic.TryGetValue(DialogIndex, out Line);
        Content.text = Line;

        Wars_Values.stringsDic.TryGetValue(TipIndex, out Line);
        Tip.text = Line;
    }

    /// <summary>
    /// 设置军官面板的位置
    /// </summary>
    /// <param name="PosIndex">Pos index.</param>
    void SetOfficerPanelPos(int PosIndex)
    {
    }


    //设置长官面板
    public void SetOfficer(int PosIndex,int DialogIndex, int TipIndex)
    {
        SetOfficerPanelPos(PosIndex);
        SetOfficerContent(DialogIndex, TipIndex);
    }
}
