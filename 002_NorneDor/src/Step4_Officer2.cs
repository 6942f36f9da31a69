/*
 * Zoom sub-step of the gunnery lesson. It shows dialog 4006, reusing tip key 4505 from the
 * previous step. A click hides the panel, unmasks the zoom button and activates ZoomChecker, then
 * this step switches itself off. Its reset masks the zoom button again, hides the checker and
 * deactivates the Step4Officer object.
 */
using UnityEngine;

public class Step4_Officer2 : CinemaPlayer {

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject ZoomChecker;
    public GameObject ZoomButtonMask;
    public GameObject Step4Officer;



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
        ZoomButtonMask.SetActive(false);

        ClickZoom clickZoom = ZoomChecker.GetComponent<ClickZoom>();
        ZoomChecker.SetActive(true);
        this.gameObject.SetActive(false);
    }


    void OnEnable()
    {
        //触发教学
        UGUIListener.Get(TutorialOfficer).onClick += OnOfficerClick;

        ResetCinema();
    }

    public override void ResetCinema()
    {
        //重置过场
        if (TutorialOfficer.activeSelf)
        {
            TutorialOfficer.SetActive(false);
        }
        if (ZoomChecker.activeSelf)
        {
            ZoomChecker.SetActive(false);
        }
        if (!ZoomButtonMask.activeSelf)
        {
            ZoomButtonMask.SetActive(true);
        }
        if (Step4Officer.activeSelf)
        {
            Step4Officer.SetActive(false);
        }


    }

    void FixedUpdate()
    {
        CheckPlay();
    }

    /// <summary>
    /// This pairs with the subscription in OnEnable; because the click handler deactivates this
    /// object, the handler is removed as soon as it has run once.
    /// </summary>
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
            officerPanelCtrl.SetOfficer(1, 4006, 4505);//中右
            TutorialOfficer.SetActive(true);
        }

    }

    /// <summary>
    /// Whenever this runs and finds the panel hidden, it refills the panel with the same keys as
    /// StartCinema and shows it again.
    /// </summary>
    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4006, 4505);//中右
            TutorialOfficer.SetActive(true);
        }
    }
}
