/*
 * Final tutorial step. Dialog 4013 with tip 4501 is shown. Clicking it hides the panel, raises
 * EventClass.OnTutorialFinished when anything is subscribed, and then loads the Menu scene through
 * ChangeScenePanel. ResetCinema disables weapon control, so it stays off during the closing
 * dialog.
 */
using UnityEngine;

public class Step6_Officer : CinemaPlayer {

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public WeaponControl weaponCtrl;

    public void Awake()
    {
        officerPanelCtrl = TutorialOfficer.GetComponent<OfficerPanelCtrl>();
    }

    void OnDestroy()
    {
    }

    void OnOfficerClick(GameObject ob)
    {
        TutorialOfficer.SetActive(false);
        SkipMenuScene();
    }

    /// <summary>
    /// Public, so other code can also call it to end the tutorial, not only the click handler.
    /// </summary>
    public void SkipMenuScene()
    {
        Debug.Log("教学结束");
        // Invoking a null delegate throws, so the event is only raised when it has at least one
        // subscriber; the scene change below happens either way.
        if (EventClass.OnTutorialFinished != null)
        {
            EventClass.OnTutorialFinished.Invoke();
        }
        DealTutorialOver();
    }

    void OnEnable()
    {
        //触发教学
        UGUIListener.Get(TutorialOfficer).onClick += OnOfficerClick;

        ResetCinema();
    }

    public override void ResetCinema()
    {
        //重置过场动画
        if (TutorialOfficer.activeSelf)
        {
            TutorialOfficer.SetActive(false);
        }
        if (weaponCtrl.enabled)
        {
            weaponCtrl.enabled = false;
        }
    }

    void Update()
    {
        CheckPlay();
    }

    void OnDisable()
    {
        UGUIListener.Get(TutorialOfficer).onClick -= OnOfficerClick;
    }

    public override void EndCinema()
    {
        base.EndCinema();
    }

    public override void StartCinema()
    {
        base.StartCinema();
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4013, 4501);//中右
            TutorialOfficer.SetActive(true);
        }
    }

    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4013, 4501);//中右
            TutorialOfficer.SetActive(true);
        }
    }
    void DealTutorialOver()
    {
        ChangeScenePanel.GoTo("Menu");
    }
}
