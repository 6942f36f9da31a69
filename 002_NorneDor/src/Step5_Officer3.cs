/*
 * Shoot mode sub-step. It shows dialog 4011 with tip 4508; a click hides the panel, lifts
 * shootModeButMask and activates shootModeButCheck before deactivating this object. ResetCinema
 * puts the mask back and hides the check. OnEnable and OnDisable add and remove the click handler,
 * so repeated activations do not add it twice.
 */
using UnityEngine;

public class Step5_Officer3 : CinemaPlayer
{

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject shootModeButCheck;
    public GameObject shootModeButMask;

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
        shootModeButMask.SetActive(false);
        ShootModeButtonCheck shootModeButtonCheck = shootModeButCheck.GetComponent<ShootModeButtonCheck>();
        shootModeButCheck.SetActive(true);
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
        //重置过场动画
        if (TutorialOfficer.activeSelf)
        {
            TutorialOfficer.SetActive(false);
        }
        if (!shootModeButMask.activeSelf)
        {
            shootModeButMask.SetActive(true);
        }
        if (shootModeButCheck.activeSelf)
        {
            shootModeButCheck.SetActive(false);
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
            officerPanelCtrl.SetOfficer(1, 4011, 4508);//中右
            TutorialOfficer.SetActive(true);
        }
    }

    /// <summary>
    /// Whenever this runs and finds the panel hidden, it refills the panel with the StartCinema
    /// keys and shows it.
    /// </summary>
    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4011, 4508);//中右
            TutorialOfficer.SetActive(true);
        }
    }
}
