/*
 * Holds the per-instance state of one ship: team, room, gun mounts, armor, flooding, smoke and
 * cached transform values. ApplyLocalValue has to run first. It binds the Wars_ObjectData, sizes
 * gunMounted to the data's gun sets, records each mount's local position and relative yaw, and
 * clears the armor and buoyancy arrays. ApplyGunToObject then fills gunMounted slots, and
 * ShipWeight reads those slots together with the armor arrays. PlayerShipSmoking and RequestSmoke
 * draw on the smokePoint emitter and the smokePool objects, and both do nothing once sunk is set.
 */
using UnityEngine;
using System.Collections.Generic;

//This script allows to create gameObject with local value, and not to be serialized to other player.
public class Wars_ShipLocalValue : MonoBehaviour {
    public Wars_ObjectData shipData;
    public Wars_ShipManager shipManager;
    public ShipElements shipElements;
    public string shipName;
    public int squadID = -1, playerTeam, playerRoom, roomPos, level, displacement;

    public bool isPlayer;
    public bool isObserving;
    public bool isOwner;

    public string squad;
    public string fleetTag = string.Empty;
    public int RandomID;
    public Material useMat;

    public float objectSpeed, turnAngle, shootAngle, faceAngle, focusAngle;
    public float s_ObjectSpeed { get; set; }
    public float s_TurnAngle { get; set; }
    public float s_ShootAngle { get; set; }
    public float s_FaceAngle { get; set; }
    public float s_FocusAngle { get; set; }

    

    public bool faceLeft;

    public int ammoSetUsing;
    public float EffectiveSightRange = 20f;

    public static float WEAPON_RELOAD_RATE;

    public float Conceal;

    public float MaxSpeed, Acce, DeAcce;

    public int lockedTarget;
    public int playerID;
    public int seatID = 0;
    public int ownerSeatID;
    public bool cmdLocked;
    public Vector3 aimingPivot;
    public float PerAimTime;

    [HideInInspector]
    public bool ready;

    public float posX, posY, posZ, rotX, rotY, rotZ;
    public int pCodePosA { get; set; }
    public int pCodePosB { get; set; }
    public int pCodeCon { get; set; }
    public bool syncPosA, syncPosB, syncCon;
    public int hp, MaxHP = 100;
    public bool sunk;

    public float trueSpeed, trueTurn, trueTurnAngle;

    public int[] deckArmor = new int[3], beltArmor = new int[3];
    public float[] deck = new float[3], beltLeft = new float[3], beltRight = new float[3];
    public int[] temdeckArmor = new int[3], tembeltArmor = new int[3];

    public bool shipReady;
    
    public GamePlayUtility.BitFlagObject shipStatusBitFlag;

    public enum ShipStatusType
    {
        IsReady,
        IsPlaying,
        IsDisconnect,
        IsEscape,
        IsLeave,
        IsAI,
        IsSunk
    }

    public int[] floatPower;
    public int TorpHits;
    public float FloodingDamage;

    public Wars_SmokeControl[] smokePool;
    public bool smoking;
    public float smokingCD;
    public Wars_ShipParticles smokePoint;

    public bool startTestingSmoke;

    public float diveTime, depth;
    public bool diving;

    public Wars_LocalGunData[] gunMounted;
    public Vector3[] GunPos;
    public float[] GunRot;

    [HideInInspector] public int audioPlayed;

    [HideInInspector] public Transform mother;

    public bool IsMarkerableByPlayer;

    public Vector3 ShipPosition = Vector3.zero;

    public Vector3 ShipForward = Vector3.forward;

    public Vector3 ShipRight = Vector3.right;

    public bool isShipVisible;

    public float CameraDistance;

    public int camouflage = -1;

    public int FlagID = -1;

    public int originTeamID = -1;

    public Matrix4x4 ToWorld;

    public Dictionary<int, float> Property = new Dictionary<int, float>();

    public static bool BUFF_SHIP_PERFORMANCE = true;


    public void ApplyLocalValue (Wars_ObjectData data, int room, int team, Transform from, bool RemoveGunPos) {
        playerRoom = room;
        playerTeam = team;
        shipData = data;

        mother = from;

        // An existing array is kept if it has at least one slot per gun set; otherwise it is
        // replaced, which drops any guns mounted before.
        if (gunMounted == null || gunMounted.Length < shipData.gunSets.Length) {
            gunMounted = new Wars_LocalGunData[shipData.gunSets.Length];
        }

        if (shipElements != null && shipElements.ShipFire != null) {
            for (int i = 0; i < shipElements.ShipFire.Length; i++)
            {
                shipElements.ShipFire[i].AddComponent<OnShipParticle>().Initialization(from);
            }
        }

        //override the deployment destruction effects for performance
        if (shipElements != null && shipElements.ShipExplosion != null && !from) {
            DestroyImmediate(shipElements.ShipExplosion);
        }

        GunPos = new Vector3[shipData.gunSets.Length];
        GunRot = new float[shipData.gunSets.Length];

        //adjustment gun position by deviding angle
        for (int i = 0; i < shipData.gunSets.Length; i ++)
        {
            // Stores each mount in hull-local space and as a yaw relative to the hull, so both
            // stay valid when the ship turns.
            GunPos[i] = transform.InverseTransformPoint(shipElements.gunPos[i].position);
            GunRot[i] = shipElements.gunPos[i].eulerAngles.y - transform.eulerAngles.y;
            // Wraps the yaw difference into -180..180; a mount at 10 degrees on a hull at 350
            // gives -340, which becomes +20.
            if (GunRot[i] > 180) {
                GunRot[i] -= 360;
            } else if (GunRot[i] < -180) {
                GunRot[i] += 360;
            }
            
        }

        // The mount transforms are removed only after their positions and angles have been copied
        // above; moving this line earlier would leave nothing to read.
        if (RemoveGunPos) Destroy(shipElements.gunPos[0].parent.gameObject);

        // The armor arrays are reallocated to zeros on every call, so the armor term in ShipWeight
        // is zero until they are filled again.
        deckArmor = new int[3];
        beltArmor = new int[3];
        deck = new float[3];
        beltLeft = new float[3];
        beltRight = new float[3];

        diving = false;

        floatPower = new int[6];

        // Fire-control objects are only enabled for a ship that is not sunk; camera-synced radars
        // also get a reference back to this component.
        if (!sunk && shipElements.FCS != null) {
            for (int i = 0; i < shipElements.FCS.Length; i++) {
                if (shipElements.FCS[i] != null) {
                    shipElements.FCS[i].enabled = true;
                    if (shipElements.FCS[i].radarType == RotatingObject.RadarType.SyncWithCam)
                    {
                        shipElements.FCS[i].shipValue = this;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reset ship status
    /// </summary>
    public void ResetShipStatus() 
    {
        // floatPower is only allocated in ApplyLocalValue, so it may still be null here; the
        // values are zeroed in place rather than reallocated.
        if (floatPower != null)
        {
            for (int i = 0; i < floatPower.Length; i++)
            {
                floatPower[i] = 0;
            }
        }
        TorpHits = 0;
        FloodingDamage = 0;
    }

	[HideInInspector]
	public void ApplyGunToObject (Wars_LocalGunData gun, int sets)
	{
		// sets must be below gunMounted.Length, which ApplyLocalValue makes at least the number of
		// gun sets.
		gunMounted[sets] = gun;
	}

    public void ResetAllGuns()
    {
        for (int i = 0; i < gunMounted.Length; i++)
        {
            gunMounted[i] = null;
        }
    }

    public void PlayerShipSmoking()
    {
        if (sunk)
        {
            return;
        }
        // The cooldown only blocks player ships; for others, each call restarts smoke and resets
        // the cooldown.
        if (smokingCD > 0 && isPlayer) return;
        smokingCD = Wars_ShipManager.smokeCD;

        smokePoint.wParticles.emissionRate = smokePoint.maxEmit;

        // The emitter is reparented to the first steam point and zeroed there, so smoke leaves
        // from the funnel whatever it was attached to before.
        smokePoint.transform.parent = shipElements.shipSteam[0].transform;
        smokePoint.transform.localPosition = Vector3.zero;
        smokePoint.transform.localEulerAngles = Vector3.zero;

        smoking = true;
        smokePoint.gameObject.SetActive(true);
    }

    public Wars_SmokeControl RequestSmoke()
    {
        if (sunk)
        {
            return null;
        }
        // Returns the first inactive pooled smoke object, or null when every one is active or the
        // ship is sunk.
        for (int i = 0; i < smokePool.Length; i++)
        {
            if (!smokePool[i].gameObject.activeSelf) return smokePool[i];
        }
        return null;
    }
    public int ShipWeight
    {
        get {
            // Each mounted gun adds its own weight plus ammunition weight for both ammo types,
            // prorated per bind; for example, 30 rounds with bind 10 and weightPerBind 5 add 15,
            // truncated per type.
            int w = 0;
            // The loop runs over the data's gun sets, so gunMounted must hold at least that many
            // slots; empty slots add nothing.
            for (int i = 0; i < shipData.gunSets.Length; i++)
            {
                if (gunMounted[i] != null)
                {
                    w += gunMounted[i].gunData.weight;
                    w += (int)(((float)gunMounted[i].bullets[0] / (float)gunMounted[i].gunData.bind) * gunMounted[i].gunData.weightPerBind);
                    w += (int)(((float)gunMounted[i].bullets[1] / (float)gunMounted[i].gunData.bind) * gunMounted[i].gunData.weightPerBind);
                }
            }

            int ArmorWeight = 0;
            // The three deck and belt armor values are weighted by the per-unit armor costs of the
            // first shipData entry.
            for (int i = 0; i < 3; i++) {
                ArmorWeight += deckArmor[i] * shipData.shipData[0].armorWeightDeck;
                ArmorWeight += beltArmor[i] * shipData.shipData[0].armorWeightBelt;
            }
            
            // The result is the hull's minimum displacement plus gun, ammunition and armor weight.
            return shipData.shipData[0].minDisplace + w + ArmorWeight;

        }
    }   
}
