/*
 * Fades the color-correction saturation from OriginalColor to FinalColor over Duration, driven by
 * timeValue; enabling the step resets it to OriginalColor.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
public class ColorCorrectionPlayer : CinemaPlayer
{
    public float OriginalColor;
    public float FinalColor;
    public ColorCorrectionCurves ColorControl;

    void Start()
    { }

    void OnEnable()
    {
        ResetCinema();
    }
    void Update()
    {
        CheckPlay();
    }

    public override void EndCinema()
    {
        base.EndCinema();
    }

    public override void ProcessCinema()
    {
        // With OriginalColor 1, FinalColor 0 and timeValue 0.25, saturation is 0.75.
        ColorControl.saturation = Mathf.Lerp(OriginalColor, FinalColor, timeValue);
    }
    public override void ResetCinema()
    {
        ColorControl.saturation = OriginalColor;
    }

}
