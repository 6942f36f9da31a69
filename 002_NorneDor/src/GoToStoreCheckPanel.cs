/*
 * Confirmation dialog whose two buttons are wired through UGUIListener in Awake and cleared in
 * OnDestroy. Cancel only hides it.
 */
using UnityEngine;

public class GoToStoreCheckPanel : BaseUIClass
{
    public GameObject Cancel_But;
    public GameObject Confirm_But;

    protected void Awake()
    {
        UGUIListener.Get(Cancel_But).onClick = OnCancelButClickEvent;
        UGUIListener.Get(Confirm_But).onClick = OnConfirmButClickEvent;
    }

    void OnDestroy()
    {
        UGUIListener.Get(Cancel_But).onClick = null;
        UGUIListener.Get(Confirm_But).onClick = null;
    }

    void OnCancelButClickEvent(GameObject ob)
    {
        SetVisible(false);
    }

    void OnConfirmButClickEvent(GameObject ob)
    {
        ActivityPanel ap = UIManager.ins.GetCompByName<ActivityPanel>("ActivityPanel");
        // Confirm looks up the ActivityPanel and GameStorePanel by name through UIManager, starts
        // a fast gold purchase with the activity panel, then hides the dialog.
        UIManager.ins.GetCompByName<GameStorePanel>("GameStorePanel").FastBuyGold(ap, true);
        SetVisible(false);
    }

    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
