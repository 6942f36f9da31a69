/*
 * Closes the gunnery lesson. After dialog 4008 is clicked, the camera zoom goes back to the
 * telescope's close value, the current lock is cancelled, the CL1 marker stops listening for
 * clicks, the marker object is hidden and the tutorial moves to its next step. Awake caches the
 * panel controller and the TelescopeControl on the Zoomer image. ResetCinema hides the panel and
 * the StepOfficer3 object.
 */
using UnityEngine;

public class Step4_Officer4 : CinemaPlayer {

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public UnityEngine.UI.Image Zoomer;
    TelescopeControl telecopeControl;
    public GameObject StepOfficer3;
    public GameObject marker;
    public ShipPlayer CL1;


    public void Awake()
    {
        officerPanelCtrl = TutorialOfficer.GetComponent<OfficerPanelCtrl>();
        telecopeControl = Zoomer.GetComponent<TelescopeControl>();
    }

    void OnDestroy()
    {
    }

    void OnOfficerClick(GameObject ob)
    {
        TutorialOfficer.SetActive(false);

        // If Zoomer carries no TelescopeControl, GetComponent left this null and the zoom is left
        // unchanged.
        if (telecopeControl != null)
        {
            telecopeControl.m_BattleCam.zoomValue = telecopeControl.m_CloseValue;

        }
        TargetingSystem._ins.CancelCurrentLock();
       
        // The marker for CL1 is read from the targeting system's table using the ship component as
        // the key, and it is only unregistered when the entry is non-null.
        TargetMarker targetMarker = TargetingSystem._ins._targets[CL1.GetShipComp()];
        if (targetMarker != null)
        {
            targetMarker.UnRegisterClickEvent();//要取消tergerningsystem的对该目标的monolisten
        }

        marker.SetActive(false);
        TutorialPlayer.Tutorial.GoNextStep();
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
        if (StepOfficer3.activeSelf)
        {
            StepOfficer3.SetActive(false);
        }
    }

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
            officerPanelCtrl.SetOfficer(1, 4008, 4505);//中右
            TutorialOfficer.SetActive(true);
        }

    }

    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4008, 4505);//中右
            TutorialOfficer.SetActive(true);
        }
    }
}
