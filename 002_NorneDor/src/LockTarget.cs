using UnityEngine;

/// <summary>
/// Cinema step of the lock tutorial: it ends once the player has locked an enemy ship
/// (TargetingSystem's locked target).
/// </summary>
public class LockTarget : CinemaPlayer
{
    void OnEnable()
    {
        ResetCinema();
    }

    void Update()
    {
        CheckPlay();
    }

    public override void ProcessCinema()
    {
        if (TargetingSystem.GetLockedTarget() != null)
        {
            EndCinema();
        }
    }
}
