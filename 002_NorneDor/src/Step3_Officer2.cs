/*
 * Second officer dialog of the speed lesson. Clicking it hides the panel, places the Condition2
 * marker ahead of the player, unmasks the second speed control, shows the speed button check and
 * sets the ship to speed 25. It then deactivates this step, which runs OnDisable and drops the
 * click subscription. OnEnable resets the masks so both speed controls begin locked.
 */
using UnityEngine;

public class Step3_Officer2 : CinemaPlayer
{

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject SpeedControlMask;
    public GameObject SpeedControl2Mask;
    public GameObject Condition2;
    public GameObject SpeedButtonCheck;
    public GameObject FadeOut;
    public SpeedControl speedCtrl;

    public void Awake()
    {
        officerPanelCtrl = TutorialOfficer.GetComponent<OfficerPanelCtrl>();
    }

    void OnDestroy()
    {
    }

    void OnOfficerClick(GameObject ob)
    {
        //转入航速教学阶段
        TutorialOfficer.SetActive(false);

        Condition2.SetActive(true);
        // The offset from the player is 190 on x and 120 on z at the player's height; a player at
        // (0, 0, 0) puts Condition2 at (190, 0, 120).
        Vector3 pos = new Vector3(NFLSceneManager.player.transform.position.x + 190,
            NFLSceneManager.player.transform.position.y,
            NFLSceneManager.player.transform.position.z + 120);
        Condition2.transform.position = pos;

        SpeedControl2Mask.SetActive(false);
        SpeedButtonsCheck speedButtonCheck = SpeedButtonCheck.GetComponent<SpeedButtonsCheck>();
        SpeedButtonCheck.SetActive(true);
        // The ship and the speed control are both set to 25, so the control's target matches the
        // speed the ship is given.
        NFLSceneManager.player.shipManager.ChangeShipSpeed(25);
        if (speedCtrl != null)
        {
            speedCtrl.SetTargetSpeed(25);
        }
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
        if (!SpeedControlMask.activeSelf)
        {
            SpeedControlMask.SetActive(true);
        }
        if (!SpeedControl2Mask.activeSelf)
        {
            SpeedControl2Mask.SetActive(true);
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
            officerPanelCtrl.SetOfficer(1, 4004, 4504);//中右
            TutorialOfficer.SetActive(true);
        }
    }

    public override void ProcessCinema()
    {
    }
}
