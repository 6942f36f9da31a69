/*
 * Lock-on sub-step. It shows dialog 4007 with tip 4510; on a click it hides the panel, activates
 * the LockTarget object and deactivates itself. ResetCinema, called from OnEnable, hides the
 * panel, ZoomChecker and LockTarget, so the sub-step begins with nothing from the lock stage
 * visible.
 */
using UnityEngine;

public class Step4_Officer3 : CinemaPlayer {

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject ZoomChecker;
    public ShipPlayer CL1;
    public GameObject LockTarget;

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
        LockTarget lockTarget = this.LockTarget.GetComponent<LockTarget>();
        // this.LockTarget refers to the GameObject field, because the bare name LockTarget is also
        // the component type used on the line above.
        this.LockTarget.SetActive(true);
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
        if (this.LockTarget.activeSelf)
        {
            this.LockTarget.SetActive(false);
        }
    }

    /// <summary>
    /// As in the other Step4 sub-steps, CheckPlay is polled on the physics step.
    /// </summary>
    void FixedUpdate()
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
            officerPanelCtrl.SetOfficer(1, 4007, 4510);//中右
            TutorialOfficer.SetActive(true);
        }

    }

    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4007, 4510);//中右
            TutorialOfficer.SetActive(true);
        }
    }


}
