using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cinema step of the speed tutorial: the speed slider flashes until the player moves it, which
/// ends the step.
/// </summary>
public class SpeedSlider : CinemaPlayer
{
    public Slider Slider;
    public Image SliderImage;
    public Color SliderInitColor;

    private float flashTimer;
    int dir = 1;
    private float _startValue;

    void OnEnable()
    {
        ResetCinema();
    }

    void Update()
    {
        CheckPlay();
    }

    public override void ResetCinema()
    {
        flashTimer = 0;
        // The slider's position when the step starts; moving it away from there ends the step.
        _startValue = Slider.value;
    }

    public override void EndCinema()
    {
        SliderImage.color = SliderInitColor;
        base.EndCinema();
    }

    public override void ProcessCinema()
    {
        flashTimer += Time.deltaTime * dir * 10;
        if (flashTimer >= 1f)
            dir = -1;
        else if (flashTimer <= 0f)
            dir = 1;
        SliderImage.color = new Color(SliderImage.color.r, SliderImage.color.g, SliderImage.color.b, flashTimer);

        if (Mathf.Abs(Slider.value - _startValue) > 0.0001f)
        {
            EndCinema();
        }
    }
}
