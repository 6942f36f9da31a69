/*
 * Opens the gunnery part of the tutorial. StartCinema shows the officer dialog, keeps the fire
 * button masked and restores the CL1 ship's health; ProcessCinema re-shows the dialog whenever it
 * finds it hidden. A click starts the camera rotation, activates the Step4Officer2 object and
 * deactivates this one, which fires OnDisable and removes the click handler. ResetCinema runs on
 * every enable, hides the later sub-steps and their helpers and disables weapon control, so the
 * lesson restarts from a known state.
 */
using UnityEngine;

public class Step4_Officer : CinemaPlayer {

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject Step4Officer2;
    public GameObject Step4Officer3;
    public GameObject zoomChecker;

    public GameObject marker;
    public GameObject Finger;
    public GameObject Prompt;
    public GameObject FireButtonMask;
    public GameObject Direction;
    public GameObject RulerMask;
    public GameObject FireButCheck;
    public GameObject LockTarget;
    public SpeedControl speedCtrl;
    /// <summary>
    /// Separate from Finger above; the two field names differ only by case, and ResetCinema hides
    /// both.
    /// </summary>
    public GameObject finger;
    public ShipPlayer CL1Ship;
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
        BattleCamera._ins.StartCameraRotate();
        Step4_Officer2 step4_Officer2 = Step4Officer2.GetComponent<Step4_Officer2>();
        // Activating the next step runs its OnEnable, and so its own reset, before this object is
        // switched off, provided its parents are active.
        Step4Officer2.SetActive(true);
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
        if (Step4Officer2.activeSelf)
        {
            Step4Officer2.SetActive(false);
        }
        if (Step4Officer3.activeSelf)
        {
            Step4Officer3.SetActive(false);
        }
        if (zoomChecker.activeSelf)
        {
            zoomChecker.SetActive(false);
        }
        if (!marker.activeSelf)
        {
            marker.SetActive(true);
        }
        if (this.Finger.activeSelf)
        {
            this.Finger.SetActive(false);
        }
        if (!FireButtonMask.activeSelf)
        {
            FireButtonMask.SetActive(true);
        }
        if (Direction.activeSelf)
        {
            Direction.SetActive(false);
        }
        if (this.LockTarget.activeSelf)
        {
            this.LockTarget.SetActive(false);
        }
        if (RulerMask.activeSelf)
        {
            RulerMask.SetActive(false);
        }
        if (FireButCheck.activeSelf)
        {
            FireButCheck.SetActive(false);
        }
        if (speedCtrl != null)
        {
            speedCtrl.SetTargetSpeed(0);
        }
        if (finger.activeSelf)
        {
            finger.SetActive(false);
        }
        if (weaponCtrl.enabled)
        {
            weaponCtrl.enabled = false;
        }
    }

    /// <summary>
    /// CheckPlay is polled at the physics step rate here rather than once per rendered frame.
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
            officerPanelCtrl.SetOfficer(1, 4005, 4505);//中右
            TutorialOfficer.SetActive(true);
        }
        if (!FireButtonMask.activeSelf)
        {
            FireButtonMask.SetActive(true);
        }
        if (CL1Ship.GetShipComp() != null)
        {
            // The target ship is revived to 28130 hit points, with MaxHP set to the same value and
            // the sunk flag cleared, so the lesson starts against a full-health ship even after an
            // earlier run sank it.
            CL1Ship.GetShipComp().hp = 28130;
            CL1Ship.GetShipComp().MaxHP = CL1Ship.GetShipComp().hp;
            CL1Ship.GetShipComp().sunk = false;
        }

    }

    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4005, 4505);//中右
            TutorialOfficer.SetActive(true);
        }
    }
}
