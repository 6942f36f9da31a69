using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The announcement shown on the main menu: the notice text LoadPanel fetched at start
/// (Wars_Values.content). Wars_Values.isFirsted says it has not been shown since it was fetched, so
/// it comes up once; an empty notice is not shown.
/// </summary>
public class PopNoticePanel : BaseUIClass
{
    public Text ContentText;
    public GameObject CloseBtn;

    void Awake()
    {
        UGUIListener.Get(CloseBtn).onClick = OnClickCloseBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(CloseBtn).onClick = null;
    }

    public void ShowPopNotice(bool isShow)
    {
        if (!isShow)
        {
            SetVisible(false);
            return;
        }
        if (!Wars_Values.isFirsted || string.IsNullOrEmpty(Wars_Values.content))
        {
            return;
        }
        Wars_Values.isFirsted = false;
        ContentText.text = Wars_Values.content;
        SetVisible(true);
    }

    private void OnClickCloseBtn(GameObject obj)
    {
        SetVisible(false);
    }
}
