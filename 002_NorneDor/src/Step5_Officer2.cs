/*
 * Ammunition sub-step. Dialog 4010 with tip 4507 is shown; a click hides it, unmasks the bullet
 * type button and activates BulletTypeCheck, then deactivates this step so OnDisable drops the
 * click handler. ResetCinema keeps the fire button and the bullet type button masked and the check
 * hidden until the player clicks through the dialog.
 */
using UnityEngine;

public class Step5_Officer2 : CinemaPlayer
{

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject FireButtonMask;
    public GameObject BulletTypeCheck;
    public GameObject BulletTypeButtonMask;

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
        BulletTypeButtonMask.SetActive(false);//弹药切换按钮解锁

        BulletTypeButtonCheck bulletTypeButtonCheck = BulletTypeCheck.GetComponent<BulletTypeButtonCheck>();
        BulletTypeCheck.SetActive(true);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The handler is subscribed before the reset; the reset hides the panel, so a click can only
    /// arrive once StartCinema or ProcessCinema shows it again.
    /// </summary>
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
        // The fire button mask is switched back on here as well, not only the bullet type mask.
        if (!FireButtonMask.activeSelf)
        {
            FireButtonMask.SetActive(true);
        }
        if (BulletTypeCheck.activeSelf)
        {
            BulletTypeCheck.SetActive(false);
        }
        if (!BulletTypeButtonMask.activeSelf)
        {
            BulletTypeButtonMask.SetActive(true);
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
            officerPanelCtrl.SetOfficer(1, 4010, 4507);//中右
            TutorialOfficer.SetActive(true);
        }
    }

    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4010, 4507);//中右
            TutorialOfficer.SetActive(true);
        }
    }
}
