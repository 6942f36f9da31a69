using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cinema step of the firing mode tutorial: the shoot mode button flashes until the player switches
/// between salvo and single shots (WeaponControl._useSalvo), which ends the step.
/// </summary>
public class ShootModeButtonCheck : CinemaPlayer
{
    public WeaponControl weaponCtrl;
    public Image ShootModeButton;
    public Color ShootModeButtonInitColor;

    private float flashTimer;
    int dir = 1;
    private bool _startSalvo;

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
        _startSalvo = weaponCtrl._useSalvo;
    }

    public override void EndCinema()
    {
        ShootModeButton.color = ShootModeButtonInitColor;
        base.EndCinema();
    }

    public override void ProcessCinema()
    {
        flashTimer += Time.deltaTime * dir * 10;
        if (flashTimer >= 1f)
            dir = -1;
        else if (flashTimer <= 0f)
            dir = 1;
        ShootModeButton.color = new Color(ShootModeButton.color.r, ShootModeButton.color.g, ShootModeButton.color.b, flashTimer);

        if (weaponCtrl._useSalvo != _startSalvo)
        {
            EndCinema();
        }
    }
}
