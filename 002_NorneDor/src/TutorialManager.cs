using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scene manager of the tutorial scene (NFLSceneManager._instance there). It makes the
/// tutorial's fleets from ship models of the "objects" bundle (each model sets itself up through
/// its ShipSelfActive), so the ships are named like "WoErKe(USA)(Clone)" and found by that name:
/// the allies and the first enemy wave once the important data is loaded, the second enemy wave
/// when its step calls it in around a ship. CurrentStep is the tutorial's step (TutorialPlayer's
/// event index); setting it moves the tutorial to that step.
/// </summary>
public class TutorialManager : NFLSceneManager
{
    /// <summary>
    /// One ship of a fleet: its model, team and place (for the second wave, relative to the ship
    /// the wave is set up around: position in that ship's own space, rotY added to its heading).
    /// </summary>
    [Serializable]
    public class TutorialShip
    {
        public string objectName;
        public int team;
        public Vector3 position;
        public float rotY;
    }

    public TutorialShip[] FriendShips;
    public TutorialShip[] EnemyShipsFirst;
    public TutorialShip[] EnemyShipsSecond;

    private List<Wars_ShipLocalValue> _ships = new List<Wars_ShipLocalValue>();
    private List<Wars_ShipLocalValue> _friendShips = new List<Wars_ShipLocalValue>();
    private List<Wars_ShipLocalValue> _enemyShipsFirst = new List<Wars_ShipLocalValue>();
    private bool _fleetsMade;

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

    void Update()
    {
        if (_fleetsMade || !AssetBundleHandler.runLoadImportant)
            return;
        _fleetsMade = true;
        for (int i = 0; i < FriendShips.Length; i++)
        {
            Wars_ShipLocalValue ship = CreateShip(FriendShips[i], FriendShips[i].position, FriendShips[i].rotY);
            if (ship != null)
                _friendShips.Add(ship);
        }
        for (int i = 0; i < EnemyShipsFirst.Length; i++)
        {
            Wars_ShipLocalValue ship = CreateShip(EnemyShipsFirst[i], EnemyShipsFirst[i].position, EnemyShipsFirst[i].rotY);
            if (ship != null)
                _enemyShipsFirst.Add(ship);
        }
    }

    /// <summary>
    /// The tutorial ship with this object name, shown or hidden: one of the fleets, a ship made by
    /// a ShipSpawner or any other ship in the scene; null when there is none.
    /// </summary>
    public Wars_ShipLocalValue GetShip(string shipName)
    {
        for (int i = 0; i < _ships.Count; i++)
        {
            if (_ships[i] != null && _ships[i].gameObject.name == shipName)
                return _ships[i];
        }
        ShipSpawner[] spawners = FindObjectsOfType<ShipSpawner>();
        for (int i = 0; i < spawners.Length; i++)
        {
            if (spawners[i].shipObj != null && spawners[i].shipObj.gameObject.name == shipName)
                return spawners[i].shipObj;
        }
        Wars_ShipLocalValue[] ships = FindObjectsOfType<Wars_ShipLocalValue>();
        for (int i = 0; i < ships.Length; i++)
        {
            if (ships[i].gameObject.name == shipName)
                return ships[i];
        }
        return null;
    }

    /// <summary>
    /// Puts the allies under way at speed (a part of their top speed, -1 to 1).
    /// </summary>
    public void InitFriendShips(float speed)
    {
        for (int i = 0; i < _friendShips.Count; i++)
        {
            if (_friendShips[i] == null || _friendShips[i].sunk)
                continue;
            if (!_friendShips[i].gameObject.activeSelf)
                _friendShips[i].gameObject.SetActive(true);
            _friendShips[i].objectSpeed = Mathf.Clamp(speed, -1f, 1f);
        }
    }

    /// <summary>
    /// Makes the second enemy wave around center, under way at speed.
    /// </summary>
    public void InitEnemyShipsSecond(Wars_ShipLocalValue center, float speed)
    {
        Quaternion heading = Quaternion.Euler(0f, center.transform.eulerAngles.y, 0f);
        for (int i = 0; i < EnemyShipsSecond.Length; i++)
        {
            Vector3 pos = center.transform.position + heading * EnemyShipsSecond[i].position;
            Wars_ShipLocalValue ship = CreateShip(EnemyShipsSecond[i], pos, center.transform.eulerAngles.y + EnemyShipsSecond[i].rotY);
            if (ship != null)
                ship.objectSpeed = Mathf.Clamp(speed, -1f, 1f);
        }
    }

    /// <summary>
    /// Removes the ships of the first enemy wave from the scene.
    /// </summary>
    public void DestroyEnemyShipsFirst()
    {
        for (int i = 0; i < _enemyShipsFirst.Count; i++)
        {
            Wars_ShipLocalValue ship = _enemyShipsFirst[i];
            if (ship == null)
                continue;
            if (TargetingSystem.GetLockedTarget() == ship)
            {
                TargetingSystem.SetLockTarget(null);
            }
            // Marked sunk as well, so the targeting lists that still hold it pass it over.
            ship.sunk = true;
            _ships.Remove(ship);
            Destroy(ship.gameObject);
        }
        _enemyShipsFirst.Clear();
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

    private Wars_ShipLocalValue CreateShip(TutorialShip set, Vector3 position, float rotY)
    {
        GameObject obj = Wars_Values.LoadObject(LoadAssetType.objects, set.objectName) as GameObject;
        Wars_ShipLocalValue ship = obj == null ? null : obj.GetComponent<Wars_ShipLocalValue>();
        if (ship == null)
        {
            DebugHandler.LogError("错误:教学船只" + set.objectName + "无法创建");
            return null;
        }
        ship.playerTeam = set.team;
        ship.shipManager.ChangeShipPosition(position, rotY);
        _ships.Add(ship);
        TargetingSystem.RegistLockableTarget(ship);
        return ship;
    }
}
