/// <summary>
/// Shows a skip button while its clip runs. Clicking opens a confirmation message box with a cancel
/// option. Confirming restores normal time scale, raises the tutorial-finished event, records
/// analytics when the player's progress is 0, and loads the Menu scene. ResetCinema, run on enable,
/// hides the button.
/// </summary>
public class SkipButCtrl : CinemaPlayer {
    public const int RemindTutorialMsg = 2178;
    public UnityEngine.GameObject SkipBut;
    public void Awake() {
        UGUIListener.Get(SkipBut).onClick += OnSkipButClick;
    }
    private void OnDestroy() {
    }
    private void OnSkipButClick(UnityEngine.GameObject ob) {
        // Moving the button to first sibling draws it behind its siblings while the box is open.
        SkipBut.GetComponent<UnityEngine.RectTransform>().SetAsFirstSibling();
        MessageBox.Show(new MessageBoxInfo {
            contentStrId = RemindTutorialMsg,
            okDelegate = OnSkipConfirm,
            isShowCancel = true
        });
    }
    private bool OnSkipConfirm() {
        UnityEngine.Time.timeScale = 1f;
        if (EventClass.OnTutorialFinished != null) {
            EventClass.OnTutorialFinished();
        }
        // Both analytics events are sent only for progress 0.
        if (Wars_Values.p_data.progress == 0) {
            GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.NewPlayerSkipTutorial);
            GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.GotoMenuScene);
        }
        ChangeScenePanel.GoTo("Menu");
        return true;
    }
    private void OnEnable() {
        ResetCinema();
    }
    public override void ResetCinema() {
        SkipBut.SetActive(false);
    }
    private void Update() {
        CheckPlay();
    }
    private void OnDisable() {
    }
    public override void EndCinema() {
        base.EndCinema();
    }
    public override void StartCinema() {
        base.StartCinema();
        SkipBut.SetActive(true);
    }
    public override void ProcessCinema() {
    }
}
