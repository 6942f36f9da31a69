/*
 * On enable, removes the first enemy group, makes a named ship the player, places a target zone
 * offset from it, collects five named friendly ships and shows an officer prompt. Each frame after
 * that, those ships copy the player's speed and turn angle. Disabling clears the list and destroys
 * the zone.
 */
using UnityEngine;
using System.Collections.Generic;

public class Step8Ctrl : MonoBehaviour
{
    private TutorialManager m_tutorialManager;
    public GameObject TargetZonePrefab;

    private GameObject targetZone;

    List<Wars_ShipLocalValue> ships = new List<Wars_ShipLocalValue>();

    void OnEnable()
    {
        Reset();
    }

    void OnDisable()
    {
        ships.Clear();
        Destroy(targetZone);
    }

    void Reset()
    {

        // The scene manager must be a TutorialManager; otherwise this cast throws.
        m_tutorialManager = (TutorialManager)NFLSceneManager._instance;
        m_tutorialManager.DestroyEnemyShipsFirst();

        NFLSceneManager.player = m_tutorialManager.GetShip("WoErKe(USA)(Clone)");

        SetTargetZone();
        GetFollowShips();

        UIManager.ins.ShowOfficerPrompt(7, 6);
    }

    void Update()
    {
        if (ships.Count == 0)
            return;

        FollowPlayer();
    }

    void SetTargetZone()
    {
        if (NFLSceneManager.player != null)
        {
            Vector3 playerPos = NFLSceneManager.player.transform.position;
            // A player at (100, 0, 400) puts the zone at (150, 10, 150).
            Vector3 targetZonePos = new Vector3(playerPos.x + 50, playerPos.y + 10, playerPos.z - 250);

            targetZone = Instantiate(TargetZonePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            targetZone.transform.position = targetZonePos;

            Debug.Log("设置玩家船需要行驶到的目标位置！");
        }
    }

    /// <summary>
    /// 获取需要跟随玩家船只的友军
    /// </summary>
    void GetFollowShips()
    {
        Debug.Log("获取需要跟随Player的船只==============" + m_tutorialManager);


        ships.Add(m_tutorialManager.GetShip("GeWen(USA)(Clone)"));
        ships.Add(m_tutorialManager.GetShip("PuLeiSiDun(USA)(Clone)"));
        ships.Add(m_tutorialManager.GetShip("BenHaMu(USA)(Clone)"));
        ships.Add(m_tutorialManager.GetShip("HuaShengDun(USA)(Clone)"));
        ships.Add(m_tutorialManager.GetShip("NanDe(USA)(Clone)"));
    }

    void FollowPlayer()
    {
        foreach (Wars_ShipLocalValue ship in ships)
        {
            // A null entry ends the loop for this frame, so ships listed after it are not updated.
            if (ship == null)
                return;

            ship.GetComponent<Wars_ShipManager>().ChangeShipSpeed(NFLSceneManager.player.objectSpeed);
            // Copying every frame keeps each following ship's speed and turning in step with the
            // player.
            ship.turnAngle = NFLSceneManager.player.turnAngle;
        }
    }
}
