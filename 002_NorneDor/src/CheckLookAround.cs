/*
 * Waits for the player to turn the camera. It sums the absolute change in facing angle each frame
 * and ends once the sum reaches LookValue, with a finger hint shown meanwhile.
 */
using UnityEngine;
public class CheckLookAround : CinemaPlayer
{
    public float LookValue;
    public float _currentValue;
    private float _lastValue;
    public GameObject MoveFinger;
    public float MoveValue;
    private float _leftrightvalue;
    private int _isLeft = 1;

    void OnEnable()
    {
        ResetCinema();

    }

    void Update()
    {
        CheckPlay();
    }

    public override void StartCinema()
    {
        base.StartCinema();
        BattleCamera._ins.StartCameraRotateLimit();

        // Sampled at start, so turning is measured from the camera's facing at that moment.
        _lastValue = BattleCamera.GetCameraFaceAngle();

        MoveFinger.SetActive(true);  //teachingBook移动动画
    }
    public override void EndCinema()
    {
        BattleCamera._ins.StopCameraRotateLimit();
        MoveFinger.SetActive(false);  //teachingBook移动动画
        base.EndCinema();
    }
    public override void ProcessCinema()
    {

        if (BattleCamera.GetCameraFaceAngle() != _lastValue && _currentValue < LookValue)
        {
            // DeltaAngle takes the short way round, so turning from 350 to 10 degrees adds 20, not
            // 340.
            _currentValue += (Mathf.Abs(Mathf.DeltaAngle(_lastValue, BattleCamera.GetCameraFaceAngle())));
            _lastValue = BattleCamera.GetCameraFaceAngle();
        }

        if (_currentValue >= LookValue)
        {
            EndCinema();
        }
    }

    public override void ResetCinema()
    {
        _lastValue = 0;
        _currentValue = 0;
    }
}
