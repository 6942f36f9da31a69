/// <summary>
/// Runs the tutorial as numbered steps, each a FilmEvent listing GameObjects to activate. Awake
/// sets scene-wide flags and the static Tutorial reference. Update waits until
/// AssetBundleHandler.runLoadImportant is true, then Initialize activates InitObjs and enters step
/// 0. GoNextStep and GoSpecificStep hide the officer panel and deactivate the current step's
/// objects before switching. OnDestroy restores the time scale and clears shared scene state.
/// </summary>
public class TutorialPlayer : UnityEngine.MonoBehaviour {
    [System.Serializable]
    public class FilmEvent {
        public string name;
        public UnityEngine.GameObject[] activeObjects;
    }
    public static TutorialPlayer Tutorial;
    public float timer;
    public TutorialPlayer.FilmEvent[] events;
    public int step;
    public UnityEngine.GameObject[] InitObjs;
    public UnityEngine.GameObject BackgroundObj;
    private bool _init;
    private bool _EndStep;
    public UnityEngine.GameObject OfficerPanel;
    private int _EndNext = -1;
    private void Awake() {
        NFLSceneManager.singleScene = true;
        Wars_ShipLocalValue.BUFF_SHIP_PERFORMANCE = false;
        TutorialPlayer.Tutorial = this;
        if (Wars_Values.ab_handler == null) {
            this._init = false;
        }
    }
    private void Start() {
        if (BackgroundObj != null) {
            Singleton<HighLightEffectWidget>.Instance.Background = BackgroundObj;
        }
        Wars_Values.CombatData.battleType = 0;
        TargetingSystem.USE_PREAIM = true;
    }
    private void Initialize() {
        for (int i = 0; i < this.InitObjs.Length; i++) {
            this.InitObjs[i].SetActive(true);
        }
        this._init = true;
        this.step = 0;
        this.StartStep();
    }
    public void GoNextStep() {
        // EndCondition runs before step changes, so it clears the step being left.
        this.EndCondition();
        this.step++;
        this.StartStep();
    }
    public void GoSpecificStep(int index) {
        this.EndCondition();
        // An index at or beyond events.Length activates nothing.
        this.step = index;
        this.StartStep();
    }
    public void EndTutorial() {
        if (EventClass.OnTutorialFinished != null) {
            EventClass.OnTutorialFinished();
        }
        if (Wars_Values.p_data.progress == 0) {
            GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.GotoMenuScene);
        }
        ChangeScenePanel.GoTo("Menu");
    }
    private void OnDestroy() {
        // A time scale of 0.0001 or less is set back to 1, so a paused tutorial does not leave the
        // next scene paused.
        if (UnityEngine.Time.timeScale <= 0.0001f) {
            UnityEngine.Time.timeScale = 1f;
        }
        Singleton<HighLightEffectWidget>.Instance.Background = null;
        NFLSceneManager.singleScene = false;
        NFLSceneManager.player = null;
        NFLSceneManager.observer = null;
        // The static reference is cleared only if it still points at this instance, so a newer
        // TutorialPlayer's reference survives.
        if (TutorialPlayer.Tutorial == this) {
            TutorialPlayer.Tutorial = null;
        }
        if (SourceManager._instance != null) {
            SourceManager._instance.StopBgm();
        }
    }
    private void Update() {
        if (!this._init) {
            // Initialize runs once, on the first frame runLoadImportant is true. After that,
            // Update does nothing.
            if (!AssetBundleHandler.runLoadImportant) {
                return;
            }
            this.Initialize();
            return;
        }
    }
    private void LateUpdate() {
    }
    private void ShowPromptResetInfo() {
        if (this.OfficerPanel != null && this.OfficerPanel.activeSelf) {
            this.OfficerPanel.SetActive(false);
        }
        // The panel is hidden now, and the coroutine, started by name, shows it again with its
        // officer set.
        base.StartCoroutine("DelayEnableOfficerPanel");
    }
    private System.Collections.IEnumerator DelayEnableOfficerPanel() {
        // WaitForSeconds uses scaled time, so while timeScale is 0 the panel does not return.
        yield return new UnityEngine.WaitForSeconds(1f);
        if (this.OfficerPanel != null && !this.OfficerPanel.activeSelf) {
            this.OfficerPanel.SetActive(true);
            OfficerPanelCtrl officerCtrl = this.OfficerPanel.GetComponent<OfficerPanelCtrl>();
            officerCtrl.SetOfficer(0, 4015, 4511);
        }
    }
    private void StartStep() {
        // Steps past the last event are ignored, so advancing from the last step activates
        // nothing.
        if (this.step >= this.events.Length) {
            return;
        }
        for (int i = 0; i < this.events[this.step].activeObjects.Length; i++) {
            // Only inactive objects are switched on, and EndCondition only switches off active
            // ones.
            if (!this.events[this.step].activeObjects[i].activeSelf) {
                this.events[this.step].activeObjects[i].SetActive(true);
            }
        }
    }
    private void EndCondition() {
        if (this.OfficerPanel != null) {
            this.OfficerPanel.SetActive(false);
        }
        for (int i = 0; i < this.events[this.step].activeObjects.Length; i++) {
            if (this.events[this.step].activeObjects[i].activeSelf) {
                this.events[this.step].activeObjects[i].SetActive(false);
            }
        }
    }
}
