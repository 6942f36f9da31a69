using UnityEngine;

/// <summary>
/// The tutorial's prompt to turn the view (UI object "PerspectivePrompt"): while shown it points
/// the player toward the locked target, the left arrow when the camera has to turn left to face
/// it and the right arrow when it has to turn right, and neither once the target is ahead.
/// </summary>
public class TutorialPerspectivePrompt : MonoBehaviour
{
    public GameObject LeftArrow;
    public GameObject RightArrow;
    /// <summary>
    /// How far off the camera's direction (in degrees) the target counts as ahead.
    /// </summary>
    public float AheadAngle = 10f;

    void Update()
    {
        Wars_ShipLocalValue target = TargetingSystem.GetLockedTarget();
        float turn = 0f;
        if (target != null)
        {
            Vector3 toTarget = target.transform.position - BattleCamera.CameraFocusPoint;
            if (toTarget.x != 0f || toTarget.z != 0f)
            {
                turn = Mathf.DeltaAngle(BattleCamera.GetCameraFaceAngle(), Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg);
            }
        }
        LeftArrow.SetActive(turn < -AheadAngle);
        RightArrow.SetActive(turn > AheadAngle);
    }
}
