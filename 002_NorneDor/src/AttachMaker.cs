/*
 * Cinema step that makes one ship lockable. On start it clears every current target and registers
 * the CL1 ship with the targeting system. Each frame after that, it forces that ship's target
 * marker to show its HP bar and drops the marker's click handler.
 */
using UnityEngine;

public class AttachMaker : CinemaPlayer
{
    public ShipPlayer CL1;
    public void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    void OnEnable()
    {
        ResetCinema();
    }

    void OnDisable()
    {
    }

    public override void EndCinema()
    {
        base.EndCinema();
    }


    void Update()
    {
        CheckPlay();
    }

    public override void ResetCinema()
    {

    }

    public override void StartCinema()
    {
        base.StartCinema();
        // Clearing first leaves CL1 as the only registered target.
        TargetingSystem._ins.ClearTargets();
        if (NFLSceneManager.player != null && CL1 != null && CL1.GetShipComp() != null)
        {
            TargetingSystem.RegistLockableTarget(CL1.GetShipComp());
        }

    }
    public override void ProcessCinema()
    {

        // CL1 is not registered when StartCinema skipped it, and the dictionary indexer would throw.
        if (CL1 == null || CL1.GetShipComp() == null || !TargetingSystem._ins._targets.ContainsKey(CL1.GetShipComp()))
            return;
        TargetMarker tempTargetMarker = TargetingSystem._ins._targets[CL1.GetShipComp()];

        // The HP bar is switched on only when it is hidden, so the call runs once per hide rather
        // than every frame.
        if (tempTargetMarker != null && !tempTargetMarker.HPBAR.gameObject.activeSelf)
            tempTargetMarker.HPBAR.gameObject.SetActive(true);


        if (tempTargetMarker != null)
        {
            tempTargetMarker.UnRegisterClickEvent(); //跟新UI之前先取消点击事件


        }


    }
}
