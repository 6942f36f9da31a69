/// <summary>
/// Animates a RawImage's rect offsets and color over a clip: three flags each enable one channel
/// (offsetMax, offsetMin, color), and each frame every enabled channel is interpolated from its
/// Original value to its Final value by the inherited timeValue. Update hands control to the base
/// CheckPlay. OnEnable calls ResetCinema, which writes the Original values only when
/// useGiveValueAtStart is set. StartCinema shows the image and EndCinema hides it before the base
/// end runs.
/// </summary>
public class RawImagePlayer : CinemaPlayer {
    public bool OffsetMaxChange;
    public UnityEngine.Vector2 OriginalOffsetMax;
    public UnityEngine.Vector2 FinalOffsetMax;
    public bool OffsetMinChange;
    public UnityEngine.Vector2 OriginalOffsetMin;
    public UnityEngine.Vector2 FinalOffsetMin;
    public bool ColorChange;
    public UnityEngine.Color OriginalColor;
    public UnityEngine.Color FinalColor;
    public UnityEngine.UI.RawImage RawImg;

    private void Awake() {
    }
    private void OnEnable() {
        ResetCinema();
    }
    private void Update() {
        CheckPlay();
    }
    public override void StartCinema() {
        base.StartCinema();
        if (useGiveValueAtStart) {
            if (OffsetMaxChange) {
                RawImg.rectTransform.offsetMax = OriginalOffsetMax;
            }
            if (OffsetMinChange) {
                RawImg.rectTransform.offsetMin = OriginalOffsetMin;
            }
            if (ColorChange) {
                RawImg.color = OriginalColor;
            }
        }
        RawImg.gameObject.SetActive(true);
    }
    public override void EndCinema() {
        RawImg.gameObject.SetActive(false);
        base.EndCinema();
    }
    public override void ProcessCinema() {
        if (OffsetMaxChange) {
            // offsetMax is written as the negated interpolation, so Original (10, 20) at timeValue
            // 0 yields (-10, -20). Mathf.Lerp clamps timeValue to 0..1.
            RawImg.rectTransform.offsetMax = new UnityEngine.Vector2(UnityEngine.Mathf.Lerp(OriginalOffsetMax.x, FinalOffsetMax.x, timeValue) * -1f, UnityEngine.Mathf.Lerp(OriginalOffsetMax.y, FinalOffsetMax.y, timeValue) * -1f);
        }
        if (OffsetMinChange) {
            RawImg.rectTransform.offsetMin = new UnityEngine.Vector2(UnityEngine.Mathf.Lerp(OriginalOffsetMin.x, FinalOffsetMin.x, timeValue), UnityEngine.Mathf.Lerp(OriginalOffsetMin.y, FinalOffsetMin.y, timeValue));
        }
        if (ColorChange) {
            RawImg.color = UnityEngine.Color.Lerp(OriginalColor, FinalColor, timeValue);
        }
    }
    public override void ResetCinema() {
        if (useGiveValueAtStart) {
            if (OffsetMaxChange) {
                // Reset stores offsetMax negated, which matches what ProcessCinema writes at
                // timeValue 0.
                RawImg.rectTransform.offsetMax = OriginalOffsetMax * -1f;
            }
            if (OffsetMinChange) {
                RawImg.rectTransform.offsetMin = OriginalOffsetMin;
            }
            if (ColorChange) {
                RawImg.color = OriginalColor;
            }
        }
    }
}
