/// <summary>
/// Drives a target transform through a clip. Start optionally applies a start pose and records the
/// position. Each step then either follows or glides toward a snap transform with an offset, or
/// interpolates StartPos to EndPos. Independently, it either looks at a target, optionally with a
/// fixed or interpolated local offset, or interpolates Euler angles. ShipSpawner fills
/// SnapTransform and LookTarget with the spawned ship, and OnEnable resets to the start pose unless
/// useStartStatus is set.
/// </summary>
public class TranformPlayer : CinemaPlayer {
    public UnityEngine.Transform TargetTransform;
    public UnityEngine.Vector3 StartPos;
    public UnityEngine.Vector3 StartDirection;
    public bool SnapObject;
    public bool MoveToSnapObject;
    public UnityEngine.Transform SnapTransform;
    public UnityEngine.Vector3 SnapOffset;
    public bool LookAtObject;
    public UnityEngine.Transform LookTarget;
    public bool UseLookOffset;
    public UnityEngine.Vector3 LookOffset;
    public bool MoveLookOffset;
    public UnityEngine.Vector3 EndLookOffset;
    public bool ChangePosition;
    public UnityEngine.Vector3 EndPos;
    public bool ChangeDirection;
    public UnityEngine.Vector3 EndDirection;
    private UnityEngine.Vector3 _originalPos;
    private void Start() {
    }
    private void OnEnable() {
        ResetCinema();
    }
    private void Update() {
        CheckPlay();
    }
    public override void StartCinema() {
        base.StartCinema();
        if (!useStartStatus) {
            this.TargetTransform.position = StartPos;
            this.TargetTransform.eulerAngles = StartDirection;
        }
        // _originalPos is recorded after the optional start pose, so MoveToSnapObject glides from
        // wherever the target actually begins.
        this._originalPos = this.TargetTransform.position;
    }
    public override void EndCinema() {
        base.EndCinema();
    }
    public override void ProcessCinema() {
        // Snapping takes priority over ChangePosition. With SnapObject set but no SnapTransform,
        // the position is left unchanged.
        if (SnapObject) {
            if (SnapTransform != null) {
                if (MoveToSnapObject) {
                    // SnapOffset is in the snap transform's local space and is recomputed every
                    // frame, so the glide follows a moving ship.
                    this.TargetTransform.position = UnityEngine.Vector3.Lerp(this._originalPos, SnapTransform.TransformPoint(SnapOffset), timeValue);
                }
                else {
                    this.TargetTransform.position = SnapTransform.TransformPoint(SnapOffset);
                }
            }
        }
        else if (ChangePosition)
        {
            // The interpolation starts from StartPos even when useStartStatus left the target
            // somewhere else.
            this.TargetTransform.position = UnityEngine.Vector3.Lerp(StartPos, EndPos, timeValue);
        }
        // LookAtObject likewise takes priority over ChangeDirection.
        if (LookAtObject) {
            if (LookTarget != null) {
                if (UseLookOffset) {
                    if (MoveLookOffset) {
                        // The offset is interpolated in the target's local space before
                        // conversion; for example, (0,0,0) to (0,10,0) at timeValue 0.5 aims 5
                        // units along the target's local up.
                        this.TargetTransform.LookAt(LookTarget.TransformPoint(UnityEngine.Vector3.Lerp(LookOffset, EndLookOffset, timeValue)));
                    }
                    else {
                        this.TargetTransform.LookAt(LookTarget.TransformPoint(LookOffset));
                    }
                }
                else {
                    this.TargetTransform.LookAt(LookTarget);
                }
            }
        }
        else if (ChangeDirection)
        {
            // LerpAngle takes the shorter way on each axis; for example, 350 to 10 passes through
            // 0, not 180.
            this.TargetTransform.eulerAngles = new UnityEngine.Vector3(UnityEngine.Mathf.LerpAngle(StartDirection.x, EndDirection.x, timeValue), UnityEngine.Mathf.LerpAngle(StartDirection.y, EndDirection.y, timeValue), UnityEngine.Mathf.LerpAngle(StartDirection.z, EndDirection.z, timeValue));
        }
    }
    public override void ResetCinema() {
        if (!useStartStatus) {
            this.TargetTransform.position = StartPos;
            this.TargetTransform.eulerAngles = StartDirection;
        }
    }
}
