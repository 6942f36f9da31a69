/*
 * First firing sub-step. Dialog 4009 is shown, and a click unmasks the fire button and activates
 * FireButtonCheck before deactivating this step. ResetCinema runs from OnEnable. It resets the
 * weapon control's shoot mode and its WeaponIcon child, re-masks the fire button, and hides every
 * later Step5 officer and its check object, so a replay starts with all of step five undone.
 */
using UnityEngine;

public class Step5_Officer : CinemaPlayer {

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject FireButtonCheck;
    public GameObject FireButtonMask;
    FireButtonCheck FireButtonCheck_FBC;
    public GameObject step5Officer2;
    public GameObject BulletCheck;
    public GameObject step5Officer3;
    public GameObject ShootCheck;
    public GameObject step5Officer4;
    public GameObject WeaponCheck;
    public WeaponControl weaponCtrl;
  

    public void Awake()
    {
        officerPanelCtrl = TutorialOfficer.GetComponent<OfficerPanelCtrl>();
        // Cached once, so the click handler only needs a null test to know whether FireButtonCheck
        // carries the FireButtonCheck component.
        FireButtonCheck_FBC = FireButtonCheck.GetComponent<FireButtonCheck>();
    }

    void OnDestroy()
    {
    }

    void OnOfficerClick(GameObject ob)
    {
        TutorialOfficer.SetActive(false);
        FireButtonMask.SetActive(false);//解除火炮攻击按钮的封锁

        // When that component is missing, the check object stays inactive, but the fire button has
        // already been unmasked above.
        if (FireButtonCheck_FBC != null)
        {
            FireButtonCheck.SetActive(true);
        }
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        //触发教学
        UGUIListener.Get(TutorialOfficer).onClick += OnOfficerClick;

        ResetCinema();
    }

    /// <summary>
    /// 重置过场动画
    /// </summary>
    public override void ResetCinema()
    {
        if(weaponCtrl != null)
        {
            weaponCtrl.ResetShootMode();
            // FindChild looks only at direct children of the weapon control's transform, by the
            // exact name "WeaponIcon"; the icon reset follows the shoot mode reset.
            BattleWeaponIcon bwi = weaponCtrl.transform.FindChild("WeaponIcon").GetComponent<BattleWeaponIcon>();
            bwi.ResetWeaponIcon();
        }
       
        if (TutorialOfficer.activeSelf)
        {
            TutorialOfficer.SetActive(false);
        }
        if (!FireButtonMask.activeSelf)
        {
            FireButtonMask.SetActive(true);
        }
        if (FireButtonCheck.activeSelf)
        {
            FireButtonCheck.SetActive(false);
        }
        if (step5Officer2.activeSelf)
        {
            step5Officer2.SetActive(false);
        }
        if (BulletCheck.activeSelf)
        {
            BulletCheck.SetActive(false);
        }
        if (step5Officer3.activeSelf)
        {
            step5Officer3.SetActive(false);
        }
        if (ShootCheck.activeSelf)
        {
            ShootCheck.SetActive(false);
        }
        if (step5Officer4.activeSelf)
        {
            step5Officer4.SetActive(false);
        }
        if (WeaponCheck.activeSelf)
        {
            WeaponCheck.SetActive(false);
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
            officerPanelCtrl.SetOfficer(1, 4009, 4506);//中右
            TutorialOfficer.SetActive(true);
        }
    }

    public override void ProcessCinema()
    {
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4009, 4506);//中右
            TutorialOfficer.SetActive(true);
        }
    }
}
