using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cinema step of the speed buttons tutorial: the speed and turn buttons flash until the player
/// changes the ship's speed or rudder with them, which ends the step.
/// </summary>
public class SpeedButtonsCheck : CinemaPlayer
{
    public Image[] SpeedButtons;
    public Color SpeedButtonInitColor;

    private float flashTimer;
    int dir = 1;
    private bool _started;
    private float _startSpeed;
    private float _startTurn;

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
        _started = false;
    }

    public override void EndCinema()
    {
        SetButtonsAlpha(SpeedButtonInitColor.a);
        base.EndCinema();
    }

    public override void ProcessCinema()
    {
        if (NFLSceneManager.player == null)
            return;
        // The ship's speed and rudder on the first frame with a player ship; the buttons change
        // them away from these.
        if (!_started)
        {
            _started = true;
            _startSpeed = NFLSceneManager.player.objectSpeed;
            _startTurn = NFLSceneManager.player.turnAngle;
        }

        flashTimer += Time.deltaTime * dir * 10;
        if (flashTimer >= 1f)
            dir = -1;
        else if (flashTimer <= 0f)
            dir = 1;
        SetButtonsAlpha(flashTimer);

        if (Mathf.Abs(NFLSceneManager.player.objectSpeed - _startSpeed) > 0.0001f ||
            Mathf.Abs(NFLSceneManager.player.turnAngle - _startTurn) > 0.0001f)
        {
            EndCinema();
        }
    }

    private void SetButtonsAlpha(float alpha)
    {
        for (int i = 0; i < SpeedButtons.Length; i++)
        {
            SpeedButtons[i].color = new Color(SpeedButtons[i].color.r, SpeedButtons[i].color.g, SpeedButtons[i].color.b, alpha);
        }
    }
}
