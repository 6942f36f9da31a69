/*
 * Drives the tutorial step that shows the officer dialog and, on a click, hands control to the
 * sailing lesson: camera rotation starts, the panel hides, the speed control is unmasked and the
 * Condition1 marker is placed near the player. OnEnable subscribes the click handler and resets
 * every object this step touches. StartCinema fills and shows the panel. OnDisable removes the
 * handler, so re-enabling does not stack duplicate subscriptions.
 */
using UnityEngine;

public class Step3_Officer : CinemaPlayer {

    public GameObject TutorialOfficer;

    OfficerPanelCtrl officerPanelCtrl;
    public GameObject Prompt;//航行方法的提示
    public GameObject SpeedControlMask;
    public GameObject Condition1;
    public GameObject Condition2;
    public GameObject speedButCheck;
    public TurningIndicator turningIndicator;

    public SpeedControl speedCtrl;

    public GameObject Finger;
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
        BattleCamera._ins.StartCameraRotate();
        TutorialOfficer.SetActive(false);

        Prompt.SetActive(true);
        SpeedSlider speedSlider = Prompt.GetComponent<SpeedSlider>();

        SpeedControlMask.SetActive(false);
        Condition1.SetActive(true);
        // Condition1 is placed 160 units along x and 40 along z from the player, at the player's
        // height; a player at (100, 5, 200) gives (260, 5, 240).
        Vector3 pos = new Vector3(NFLSceneManager.player.transform.position.x + 160,
            NFLSceneManager.player.transform.position.y,
            NFLSceneManager.player.transform.position.z + 40);
        Condition1.transform.position = pos;

    }

    void OnEnable()
    {
        //触发教学
        UGUIListener.Get(TutorialOfficer).onClick += OnOfficerClick;

        ResetCinema();
    }

    /// <summary>
    /// Returns each object this step touches to its pre-lesson state: panel, prompt and conditions
    /// hidden, speed control masked again and target speed set to 0, so the step can be replayed
    /// from the start.
    /// </summary>
    public override void ResetCinema()
    {
        //重置过场动画
        if (TutorialOfficer.activeSelf)
        {
            TutorialOfficer.SetActive(false);
        }
        if (Prompt.activeSelf)
        {
            Prompt.SetActive(false);
        }
        if (Condition1.activeSelf)
        {
            Condition1.SetActive(false);
        }
        if (!SpeedControlMask.activeSelf)
        {
            SpeedControlMask.SetActive(true);
        }
        if (Condition2.activeSelf)
        {
            Condition2.SetActive(false);
        }

        if (speedButCheck.activeSelf)
        {
            speedButCheck.SetActive(false);
        }
        if (NFLSceneManager.player != null)
        {
            turningIndicator.Reset();

        }
        if (speedCtrl != null)
        {
            speedCtrl.SetTargetSpeed(0);
        }

        if (this.Finger.activeSelf)
        {
            this.Finger.SetActive(false);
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
        // If the panel is already visible, its text and state are left as they are; the text is
        // only filled when it is about to be shown.
        if (!TutorialOfficer.activeSelf)
        {
            officerPanelCtrl.SetOfficer(1, 4003, 4503);//中右
            TutorialOfficer.SetActive(true);
        }
    }

    public override void ProcessCinema()
    {
    }
}
