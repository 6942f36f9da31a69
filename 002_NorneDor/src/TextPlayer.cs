/// <summary>
/// Fades a UI Text's color from OriginalColor to FinalColor by the inherited timeValue. Awake
/// caches the Text and applies OriginalColor unless useStartStatus is set. StartCinema is empty and
/// does not call the base.
/// </summary>
public class TextPlayer : CinemaPlayer {
    public float OriginalTextSize;
    public UnityEngine.Color OriginalColor;
    public float FinalTextSize;
    public UnityEngine.Color FinalColor;
    private UnityEngine.UI.Text _textobj;
    private void Awake() {
        this._textobj = base.GetComponent<UnityEngine.UI.Text>();
        if (this._textobj == null) {
            UnityEngine.Debug.Log("Null Text Obj : " + base.gameObject.name + " , Destroy Component now !");
            return;
        }
        if (!useStartStatus) {
            this._textobj.color = OriginalColor;
        }
    }
    private void Update() {
        CheckPlay();
    }
    private void OnEnable() {
        ResetCinema();
    }
    public override void StartCinema() {
    }
    public override void EndCinema() {
        base.EndCinema();
    }
    public override void ProcessCinema() {
        // Color.Lerp clamps timeValue to 0..1, so the color holds at the end values outside that
        // range.
        this._textobj.color = UnityEngine.Color.Lerp(OriginalColor, FinalColor, timeValue);
    }
}
