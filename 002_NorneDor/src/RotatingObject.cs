using UnityEngine;

/// <summary>
/// A turning part of a ship model, such as a fire control radar (ShipElements.FCS). A Rotate part
/// spins about its own up axis; a SyncWithCam part turns toward the direction its ship aims at
/// (shipValue.faceAngle, the player's camera direction), which Wars_ShipLocalValue hands it.
/// </summary>
public class RotatingObject : MonoBehaviour
{
    public enum RadarType
    {
        Rotate,
        SyncWithCam,
    }

    public RadarType radarType;
    public float rotateSpeed = 90f;     //度/秒
    [HideInInspector]
    public Wars_ShipLocalValue shipValue;

    void Update()
    {
        if (radarType == RadarType.Rotate)
        {
            transform.Rotate(0f, rotateSpeed * Time.deltaTime, 0f);
            return;
        }
        if (shipValue == null || shipValue.sunk)
        {
            return;
        }
        Vector3 angles = transform.eulerAngles;
        transform.eulerAngles = new Vector3(angles.x, Mathf.MoveTowardsAngle(angles.y, shipValue.faceAngle, rotateSpeed * Time.deltaTime), angles.z);
    }
}
