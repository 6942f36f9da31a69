using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cinema step of the weapon switch tutorial: the weapon button flashes until the player switches
/// to another weapon group (WeaponControl._currentSet), which ends the step.
/// </summary>
public class WeaponChangeButtonCheck : CinemaPlayer
{
    public WeaponControl weaponCtrl;
    public Image WeaponButton;
    public Color WeaponButtonInitColor;

    private float flashTimer;
    int dir = 1;
    private int _startSet;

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
        _startSet = weaponCtrl._currentSet;
    }

    public override void EndCinema()
    {
        WeaponButton.color = WeaponButtonInitColor;
        base.EndCinema();
    }

    public override void ProcessCinema()
    {
        flashTimer += Time.deltaTime * dir * 10;
        if (flashTimer >= 1f)
            dir = -1;
        else if (flashTimer <= 0f)
            dir = 1;
        WeaponButton.color = new Color(WeaponButton.color.r, WeaponButton.color.g, WeaponButton.color.b, flashTimer);

        if (weaponCtrl._currentSet != _startSet)
        {
            EndCinema();
        }
    }
}
