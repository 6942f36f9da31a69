/*
 * Weapon switching sub-step. Dialog 4012 with tip 4509 is shown; a click hides it, unmasks the
 * weapon button and activates weaponChangeButCheck, then deactivates this step. ResetCinema,
 * called from OnEnable, re-masks the weapon button and hides the check. StartCinema and
 * ProcessCinema use the same keys, so the panel reads the same whenever it reappears.
 */
using UnityEngine;

public class Step5_Officer4 : CinemaPlayer
{

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject WeaponButtonMask;
    public GameObject weaponChangeButCheck;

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
        WeaponButtonMask.SetActive(false);
        WeaponChangeButtonCheck weaponChangeButCheckk = weaponChangeButCheck.GetComponent<WeaponChangeButtonCheck>();
        weaponChangeButCheck.SetActive(true);
        // Deactivating this object runs OnDisable, which unsubscribes the handler, so a later
        // click on the shared officer panel no longer reaches this step.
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
        if (!WeaponButtonMask.activeSelf)
        {
            WeaponButtonMask.SetActive(true);
        }
        if (weaponChangeButCheck.activeSelf)
        {
            weaponChangeButCheck.SetActive(false);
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
            officerPanelCtrl.SetOfficer(1, 4012, 4509);//中右
            TutorialOfficer.SetActive(true);
        }
    }

    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4012, 4509);//中右
            TutorialOfficer.SetActive(true);
        }
    }
}
