using UnityEngine;

/// <summary>
/// The scene manager of the tutorial scene (NFLSceneManager._instance there). The tutorial's ships
/// are made by ShipSpawners and found by their object names; the allies and the second enemy wave
/// wait hidden until their steps call them in, and the first enemy wave is removed when its step
/// is over. CurrentStep is the tutorial's step (TutorialPlayer's event index); setting it moves the
/// tutorial to that step.
/// </summary>
public class TutorialManager : NFLSceneManager
{
    public ShipSpawner[] FriendShips;
    public ShipSpawner[] EnemyShipsFirst;
    /// <summary>
    /// Each spawner's local position and turn are the ship's place relative to the ship the wave
    /// is set up around (InitEnemyShipsSecond).
    /// </summary>
    public ShipSpawner[] EnemyShipsSecond;

    public Step CurrentStep
    {
        get
        {
            return TutorialPlayer.Tutorial == null ? 0 : (Step)TutorialPlayer.Tutorial.step;
        }
        set
        {
            if (TutorialPlayer.Tutorial != null)
            {
                TutorialPlayer.Tutorial.GoSpecificStep((int)value);
            }
        }
    }

    /// <summary>
    /// The tutorial ship with this object name (made ships are named like "WoErKe(USA)(Clone)"),
    /// shown or hidden; null when there is none.
    /// </summary>
    public Wars_ShipLocalValue GetShip(string shipName)
    {
        ShipSpawner[] spawners = FindObjectsOfType<ShipSpawner>();
        for (int i = 0; i < spawners.Length; i++)
        {
            if (spawners[i].shipObj != null && spawners[i].shipObj.gameObject.name == shipName)
            {
                return spawners[i].shipObj;
            }
        }
        GameObject obj = GameObject.Find(shipName);
        return obj == null ? null : obj.GetComponent<Wars_ShipLocalValue>();
    }

    /// <summary>
    /// Shows the allied ships where their spawners put them, under way at speed (a part of their
    /// top speed, -1 to 1).
    /// </summary>
    public void InitFriendShips(float speed)
    {
        for (int i = 0; i < FriendShips.Length; i++)
        {
            Wars_ShipLocalValue ship = FriendShips[i].shipObj;
            if (ship == null)
                continue;
            ship.shipManager.ChangeShipPosition(FriendShips[i].transform.position, FriendShips[i].transform.eulerAngles.y);
            StartShip(ship, speed);
        }
    }

    /// <summary>
    /// Shows the second enemy wave around center, each ship at its spawner's local place turned
    /// with center's heading, under way at speed; they become lockable targets.
    /// </summary>
    public void InitEnemyShipsSecond(Wars_ShipLocalValue center, float speed)
    {
        for (int i = 0; i < EnemyShipsSecond.Length; i++)
        {
            Wars_ShipLocalValue ship = EnemyShipsSecond[i].shipObj;
            if (ship == null)
                continue;
            Transform place = EnemyShipsSecond[i].transform;
            Vector3 pos = center.transform.position + Quaternion.Euler(0f, center.transform.eulerAngles.y, 0f) * place.localPosition;
            ship.shipManager.ChangeShipPosition(pos, center.transform.eulerAngles.y + place.localEulerAngles.y);
            StartShip(ship, speed);
            TargetingSystem.RegistLockableTarget(ship);
        }
    }

    /// <summary>
    /// Removes the ships of the first enemy wave from the scene.
    /// </summary>
    public void DestroyEnemyShipsFirst()
    {
        for (int i = 0; i < EnemyShipsFirst.Length; i++)
        {
            Wars_ShipLocalValue ship = EnemyShipsFirst[i].shipObj;
            if (ship == null)
                continue;
            if (TargetingSystem.GetLockedTarget() == ship)
            {
                TargetingSystem.SetLockTarget(null);
            }
            // Marked sunk as well, so the targeting lists that still hold it pass it over.
            ship.sunk = true;
            Destroy(ship.gameObject);
            EnemyShipsFirst[i].shipObj = null;
        }
    }

    /// <summary>
    /// Locks target for the player, as a tap on it would.
    /// </summary>
    public void SetLockedTarget(Wars_ShipLocalValue target)
    {
        if (target != null)
        {
            TargetingSystem.RegistLockableTarget(target);
        }
        TargetingSystem.SetLockTarget(target);
    }

    private void StartShip(Wars_ShipLocalValue ship, float speed)
    {
        if (!ship.gameObject.activeSelf)
        {
            ship.gameObject.SetActive(true);
        }
        ship.objectSpeed = Mathf.Clamp(speed, -1f, 1f);
    }
}
