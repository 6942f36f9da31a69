/*
 * Hands control to another ship. On start it shows the listed objects, makes ship both the player
 * and the observer, stops camera rotation, and sets camera facing and zoom.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeCurrentPlayerShip : CinemaPlayer
{

    public Wars_ShipLocalValue ship;
    public bool UseShipDir = true;
    public float CameraStartDir;
    public bool UseCamZoom;
    public float zoomValue;
    public List<GameObject> NeedToShowObj;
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
        // base.StartCinema activates the object. If it was inactive, OnEnable runs ResetCinema,
        // which clears the player and zoom, so the setup below must follow it.
        base.StartCinema();

        for (int i = 0; i < NeedToShowObj.Count; i++)
        {
            if (NeedToShowObj[i] != null)
            {
                NeedToShowObj[i].SetActive(true);
            }
        }
        NFLSceneManager.player = ship;
        NFLSceneManager.observer = ship;
        BattleCamera._ins.StopCameraRotate();

        // UseShipDir takes precedence over CameraStartDir.
        if (UseShipDir)
        {
            BattleCamera.SetCameraFaceAngle(ship.transform.eulerAngles.y);
        }
        else if (!useStartStatus)
        {
            BattleCamera.SetCameraFaceAngle(CameraStartDir);
        }
        // Clamped to 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
        zoomValue = Mathf.Clamp01(zoomValue);
        if (UseCamZoom && !useStartStatus)
        {
            BattleCamera.SetZoomValue(zoomValue);
        }

    }

    public override void EndCinema()
    {
        base.EndCinema();
    }

    public override void ProcessCinema()
    {

    }
    public override void ResetCinema()
    {
        BattleCamera.SetZoomValue(0);
        NFLSceneManager.player = null;

    }

}
