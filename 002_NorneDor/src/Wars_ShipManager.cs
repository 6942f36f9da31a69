/*
 * Moves a ship's rigidbody each physics step. Configuration data, displacement, ship properties
 * and camouflage bonuses are turned into speed, acceleration, turning and drag values, which drive
 * thrust, steering, sideways damping and buoyancy at six float points. InitializeShip binds the
 * shared Wars_ShipLocalValue and rigidbody first; SetShipEnable then recomputes derived values,
 * builds thrust and float points and registers CheckSeaHeight with BattleMultiThread.
 * CheckSeaHeight writes sea heights and above-water flags into arrays that ShipMovement reads.
 * FixedUpdate also runs smoke laying for DD hulls, damage smoke, sinking mass gain and submarine
 * depth and dive time, and writes many results back into shipValue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Wars_ShipManager : MonoBehaviour
{
	/// <summary>
	/// Configuration record; hull values are read from shipData.shipData[0] and submarine values
	/// from subData[0].
	/// </summary>
	private Wars_ObjectData shipData;

	private Wars_ShipLocalValue shipValue;

	/// <summary>
	/// Reset to 0.05 by ShipSunkDamagePart and grown over time by SunkMotion.
	/// </summary>
	private float sunkSpeed = 0.05f;

	/// <summary>
	/// Smoothed rudder value that follows shipValue.turnAngle at a rate set by useTurnLag.
	/// </summary>
	private float turningAngle;

	/// <summary>
	/// Current speed in ship units; the code turns it into rigidbody velocity with the factor 0.26,
	/// and trueSpeed divides by 0.26 to convert back.
	/// </summary>
	[SerializeField]
	private float moveSpeed;

	private bool enableShip;

	/// <summary>
	/// Scale on how fast submerged dive time drains: 1 normally, 0.33333 after SetShipEnable with
	/// mission set, so a dive lasts three times as long.
	/// </summary>
	private float dtUse = 1f;

	/// <summary>
	/// Set once CheckSeaHeight is registered, so repeated SetShipEnable calls do not register it
	/// again.
	/// </summary>
	private bool regMT;

	private bool font;

	private bool left;

	/// <summary>
	/// Top speed after load, property and camouflage bonuses; for submarines QUpdate lowers it with
	/// depth, while maxSpeed keeps the surfaced value as the upper bound.
	/// </summary>
	private float _useMaxSpeed;

	[HideInInspector]
	public float maxSpeed;

	/// <summary>
	/// Reverse limit, stored as a negative number.
	/// </summary>
	private float _useMinSpeed;

	private float useTurnLag;

	private float useAcce;

	private float useDece;

	/// <summary>
	/// Counts one second down after hp changes; lastHP takes the new hp only when it runs out.
	/// </summary>
	private float timer;

	private int lastHP;

	/// <summary>
	/// hp captured when the ship is enabled; ShipSunkDamagePart compares lastHP against it.
	/// </summary>
	private int maxHP;

	/// <summary>
	/// Seconds a smoke screen runs before FixedUpdate ends it.
	/// </summary>
	public static float maxSmoke = 35f;

	public static float smokeCD = 110f;

	/// <summary>
	/// Counts down after sinking; when it reaches zero meParticle is detached from the ship.
	/// </summary>
	public float sunkDelay;

	private bool isSub;

	/// <summary>
	/// Height that currentDepth.y is moved toward; only y of currentDepth is used.
	/// </summary>
	public float targetDepth;

	public Vector3 currentDepth;

	/// <summary>
	/// Current hydroplane angle in degrees, moved toward its target at 20 degrees per second.
	/// </summary>
	private float hydroValue;

	private float smokingTime;

	/// <summary>
	/// Starts far away at (1000,1000,1000) so the distance test in FixedUpdate places the first
	/// smoke cloud at once.
	/// </summary>
	private Vector3 lastSmokingPosition;

	private int smokeCount;

	private Vector2 rad;

	[HideInInspector]
	public Transform meParticle;

	public ParticleSystem smoke;

	public float syncTimer;

	[SerializeField]
	private float maxPower = 1f;

	private Rigidbody m_rigi;

	/// <summary>
	/// Six local buoyancy points built by SetFloatPoints; floatPointWorld and seaHeight use the
	/// same indices.
	/// </summary>
	private Vector3[] floatPoints;

	/// <summary>
	/// Total count of acPropellers plus cwPropellers; zero means one default thrust point is used.
	/// </summary>
	public int _toTotalLength;

	/// <summary>
	/// Thrust per unit of moveSpeed per thrust point, set in SetShipEnable.
	/// </summary>
	public float speedPara;

	public Vector3[] floatPointWorld = new Vector3[6];

	public float[] seaHeight = new float[6];

	/// <summary>
	/// Scaled yaw rate from ShipMovement; CheckSeaHeight uses its sign and size to raise float
	/// points on one side.
	/// </summary>
	private float _angleDiff;

	/// <summary>
	/// Scratch value used to normalize both roll and pitch before clamping them.
	/// </summary>
	private float _filpZ;

	/// <summary>
	/// Local thrust positions, acPropellers first and then cwPropellers; forceHeight[i] is true
	/// when point i is at or above the sea surface, and its thrust is then skipped.
	/// </summary>
	public Vector3[] forcePoint;

	public bool[] forceHeight;

	/// <summary>
	/// ShipMovement skips its forces when the rigidbody has not moved since the last step; zero
	/// counts as not yet set.
	/// </summary>
	public Vector3 _lastRigidPos = Vector3.zero;

	private float _tiltPower;

	private float _originalMinSpeed;

	private float _maxTurnAngle;

	private float _turnnigResist;

	private float _dynamicEffect;

	public float testSpeed;

	/// <summary>
	/// While true, CalMaxPower leaves maxPower unchanged, so damage does not cut engine power.
	/// </summary>
	public static bool NOT_SLOW_DOWN_AT_LOW_HP = true;

	private Vector2 _calCamPos;

	private Vector2 _calShipPos;

	private Vector3 worldPos = Vector3.zero;

	private GameObject FireParticle;

	[HideInInspector]
	public float useMaxSpeed
	{
		get
		{
			return _useMaxSpeed;
		}
	}

	/// <summary>
	/// Must run before any other member; it binds the shared ship record and rigidbody.
	/// Non-submarines get a fixed targetDepth. CG hulls have every rigidbody axis frozen, and
	/// FixedUpdate also skips ShipMovement for them.
	/// </summary>
	public void InitializeShip(Wars_ShipLocalValue shipValue, Rigidbody rigi)
	{
		shipValue.shipManager = this;
		m_rigi = rigi;
		this.shipValue = shipValue;
		shipData = shipValue.shipData;
		currentDepth = Vector3.zero;
		lastSmokingPosition = new Vector3(1000f, 1000f, 1000f);
		smokeCount = 0;
		if (shipValue.shipData.type != HULLClASSIFICATION.SS)
		{
			targetDepth = 0.01f;
			isSub = false;
		}
		else
		{
			isSub = true;
		}
		if (shipData.type == HULLClASSIFICATION.CG)
		{
			m_rigi.constraints = RigidbodyConstraints.FreezeAll;
		}
	}

	/// <summary>
	/// ApplyPropertyDataToShip runs on both enable and disable; the remaining setup runs only when
	/// enabling.
	/// </summary>
	public void SetShipEnable(bool enable, bool mission)
	{
		ApplyPropertyDataToShip();
		if (enable)
		{
			// Turn lag blends from the full value at minimum displacement to (1 - fullLoadTurn) of
			// it at maximum. With turnLag 10, fullLoadTurn 0.4 and displacement halfway between
			// min and max: 10*0.6 + 0.5*10*0.4 = 8.
			useTurnLag = shipData.shipData[0].turnLag * (1f - shipData.shipData[0].fullLoadTurn) + (1f - (float)(shipValue.displacement - shipData.shipData[0].minDisplace) / (float)(shipData.shipData[0].maxDisplace - shipData.shipData[0].minDisplace)) * shipData.shipData[0].turnLag * shipData.shipData[0].fullLoadTurn;
			maxHP = shipValue.hp;
			// The null test sits in the loop condition, so a missing steam array simply skips the
			// loop.
			for (int i = 0; shipValue.shipElements.shipSteam != null && i < shipValue.shipElements.shipSteam.Length; i++)
			{
				shipValue.shipElements.shipSteam[i].wParticles.Play();
			}
			if (mission)
			{
				dtUse = 0.33333f;
			}
			CalMaxPower();
			if (shipData.type == HULLClASSIFICATION.CG)
			{
				m_rigi.constraints = RigidbodyConstraints.FreezeAll;
			}
			// Thrust points are collected in acPropellers-then-cwPropellers order; ShipMovement
			// walks the propellers in the same order to index forceHeight.
			_toTotalLength = 0;
			if (shipValue.shipElements.acPropellers != null)
			{
				_toTotalLength += shipValue.shipElements.acPropellers.Length;
			}
			if (shipValue.shipElements.cwPropellers != null)
			{
				_toTotalLength += shipValue.shipElements.cwPropellers.Length;
			}
			// With no propellers a single thrust point is placed under the stern, and thrustPointCount is kept
			// at 1 so speedPara does not divide by zero.
			float thrustPointCount = _toTotalLength;
			if (thrustPointCount == 0f)
			{
				thrustPointCount = 1f;
				forcePoint = new Vector3[1];
				forceHeight = new bool[1];
				// Default thrust point one unit down at the stern, floatPointsFront behind the
				// origin.
				forcePoint[0] = new Vector3(0f, -1f, -shipData.shipData[0].floatPointsFront);
			}
			else
			{
				forcePoint = new Vector3[_toTotalLength];
				forceHeight = new bool[_toTotalLength];
				int forcePointIndex = 0;
				if (shipValue.shipElements.acPropellers != null)
				{
					for (int j = 0; j < shipValue.shipElements.acPropellers.Length; j++)
					{
						// Propeller positions are converted to local space once here, so later
						// moves of the propeller transforms do not change forcePoint.
						forcePoint[forcePointIndex] = base.transform.InverseTransformPoint(shipValue.shipElements.acPropellers[j].position);
						forcePointIndex++;
					}
				}
				if (shipValue.shipElements.cwPropellers != null)
				{
					for (int k = 0; k < shipValue.shipElements.cwPropellers.Length; k++)
					{
						forcePoint[forcePointIndex] = base.transform.InverseTransformPoint(shipValue.shipElements.cwPropellers[k].position);
						forcePointIndex++;
					}
				}
			}
			// Thrust factor grows with mass and drag and is shared across the thrust points. With
			// mass 1000, drag 1 and 2 points: 0.26*1000*1 / 0.98 / 2 ≈ 132.7.
			speedPara = 0.26f * m_rigi.mass * m_rigi.drag / Mathf.Clamp01((50f - m_rigi.drag) / 50f) / thrustPointCount;
			// Float points must exist before CheckSeaHeight reads them.
			SetFloatPoints();
			// Publishing orientation and the local-to-world matrix here gives CheckSeaHeight a
			// valid ToWorld before the first ShipMovement step.
			shipValue.ShipForward = base.transform.forward;
			shipValue.ShipRight = base.transform.right;
			shipValue.ToWorld = base.transform.localToWorldMatrix;
		}
		enableShip = enable;
		if (enable)
		{
			// Start speed is capped at 20: with _useMaxSpeed 30, moveSpeed becomes 20 and the
			// initial velocity 20*0.26 = 5.2 along the bow.
			if (_useMaxSpeed > 20f)
			{
				moveSpeed = 20f;
			}
			else
			{
				moveSpeed = _useMaxSpeed;
			}
			m_rigi.velocity = moveSpeed * 0.26f * base.transform.forward;
		}
		if (!regMT)
		{
			regMT = true;
			BattleMultiThread.RegistMultiThreadFunction(CheckSeaHeight);
		}
	}

	/// <summary>
	/// Base values are written back into shipValue before bonuses are added, so calling this again
	/// does not stack bonuses on MaxHP, Conceal, sight range or armor.
	/// </summary>
	public void ApplyPropertyDataToShip()
	{
		shipValue.MaxHP = shipData.maxHp;
		shipValue.Conceal = shipData.Conceal * 0.01f;
		shipValue.EffectiveSightRange = shipValue.shipData.sightRange;
		shipValue.MaxSpeed = shipData.maxSpeed;
		shipValue.Acce = shipData.shipData[0].acce;
		shipValue.DeAcce = shipData.shipData[0].dece;
		float camoSpeedRate = 0f;
		float camoAcceRate = 0f;
		float camoHpRate = 0f;
		float camoArmorRate = 0f;
		float camoSightRate = 0f;
		float camoConcealRate = 0f;
		// With a camouflage set, the first appearance entry of this ship whose AppearanceID
		// matches supplies percentage bonuses; the outer loop stops after it.
		if (shipValue.camouflage >= 0)
		{
			List<NorneDor.WarsAppearanceCfg> fromMultipleDic = Singleton<NorneDor.CfgMgr>.Instance.GetFromMultipleDic<NorneDor.WarsAppearanceCfg>(NorneDor.CfgType.WarsAppearance, shipData.objectNum);
			if (fromMultipleDic != null)
			{
				for (int i = 0; i < fromMultipleDic.Count; i++)
				{
					if (fromMultipleDic[i].AppearanceID == shipValue.camouflage)
					{
						List<int> propertyType = fromMultipleDic[i].PropertyType;
						List<int> propertyValue = fromMultipleDic[i].PropertyValue;
						for (int j = 0; j < propertyType.Count; j++)
						{
							// Entries whose value list is shorter than the type list are skipped.
							if (propertyValue.Count <= j)
							{
								continue;
							}
							// Each listed type code sets one rate as value/100; other codes are
							// ignored, and a repeated code keeps its last value.
							switch (propertyType[j])
							{
							case 5:
								camoSpeedRate = (float)propertyValue[j] * 0.01f;
								break;
							case 6:
								camoAcceRate = (float)propertyValue[j] * 0.01f;
								break;
							case 11:
								camoHpRate = (float)propertyValue[j] * 0.01f;
								break;
							case 12:
								camoArmorRate = (float)propertyValue[j] * 0.01f;
								break;
							case 14:
								camoSightRate = (float)propertyValue[j] * 0.01f;
								break;
							case 25:
								camoConcealRate = (float)propertyValue[j] * 0.01f;
								break;
							}
						}
						break;
					}
				}
			}
		}
		// Loaded top speed. With maxSpeed 30, fullLoadSpeed 0.2 and displacement 75% of the way
		// from min to max: 30*0.8 + 0.25*30*0.2 = 25.5.
		_useMaxSpeed = shipData.maxSpeed * (1f - shipData.shipData[0].fullLoadSpeed) + (1f - (float)(shipValue.displacement - shipData.shipData[0].minDisplace) / (float)(shipData.shipData[0].maxDisplace - shipData.shipData[0].minDisplace)) * shipValue.MaxSpeed * shipData.shipData[0].fullLoadSpeed;
		// Same load blend applied to the magnitude of minSpeed, then negated, so reverse stays
		// negative.
		_useMinSpeed = (Mathf.Abs(shipData.minSpeed) * (1f - shipData.shipData[0].fullLoadSpeed) + (1f - (float)(shipValue.displacement - shipData.shipData[0].minDisplace) / (float)(shipData.shipData[0].maxDisplace - shipData.shipData[0].minDisplace)) * Mathf.Abs(shipData.minSpeed) * shipData.shipData[0].fullLoadSpeed) * -1f;
		maxSpeed = _useMaxSpeed;
		// These early returns leave the load-adjusted speeds set but skip every bonus and the
		// drag, turn and acceleration values below.
		if (shipValue == null || shipData == null)
		{
			return;
		}
		if (shipValue.Property == null)
		{
			return;
		}
		if (m_rigi == null)
		{
			return;
		}
		// Property 5 and camouflage value camoSpeedRate are both fractions of the base, so 10 plus 0.05
		// gives +15% speed; the same factor scales reverse speed.
		_useMaxSpeed += _useMaxSpeed * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 5) * 0.01f + camoSpeedRate);
		_useMinSpeed += _useMinSpeed * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 5) * 0.01f + camoSpeedRate);
		maxSpeed = _useMaxSpeed;
		// Property codes scale each base value by percent: tilt power and both drags are reduced,
		// and max turn angle is raised. With movingDrag 2 and a property 10 value of 25, drag
		// becomes 2 - 0.5 = 1.5.
		_tiltPower = shipData.shipData[0].tiltPower;
		_tiltPower -= shipData.shipData[0].tiltPower * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 7) * 0.01f);
		m_rigi.drag = shipData.shipData[0].movingDrag;
		m_rigi.drag -= shipData.shipData[0].movingDrag * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 10) * 0.01f);
		m_rigi.angularDrag = shipData.shipData[0].turningDrag;
		m_rigi.angularDrag -= shipData.shipData[0].turningDrag * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 10) * 0.01f);
		_maxTurnAngle = shipData.shipData[0].maxturnAngle;
		_maxTurnAngle += shipData.shipData[0].maxturnAngle * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 9) * 0.01f);
		// Acceleration and deceleration use the same load blend with fullLoadAcc instead of
		// fullLoadSpeed.
		float loadedAcce = shipData.shipData[0].acce * (1f - shipData.shipData[0].fullLoadAcc) + (1f - (float)(shipValue.displacement - shipData.shipData[0].minDisplace) / (float)(shipData.shipData[0].maxDisplace - shipData.shipData[0].minDisplace)) * shipData.shipData[0].acce * shipData.shipData[0].fullLoadAcc;
		float loadedDece = shipData.shipData[0].dece * (1f - shipData.shipData[0].fullLoadAcc) + (1f - (float)(shipValue.displacement - shipData.shipData[0].minDisplace) / (float)(shipData.shipData[0].maxDisplace - shipData.shipData[0].minDisplace)) * shipData.shipData[0].dece * shipData.shipData[0].fullLoadAcc;
		useAcce = loadedAcce;
		useDece = loadedDece;
		useAcce += loadedAcce * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 6) * 0.01f + camoAcceRate);
		useDece += loadedDece * ((float)CommonFunc.GetShipPropertyValue(shipValue.Property, 6) * 0.01f + camoAcceRate);
		// The 0.72 scale applies after the bonuses have been added.
		useAcce *= 0.72f;
		useDece *= 0.72f;
		_turnnigResist = shipData.shipData[0].turnnigResist;
		_dynamicEffect = shipData.shipData[0].dynamicEffect;
		if (Wars_ShipLocalValue.BUFF_SHIP_PERFORMANCE)
		{
			// The buff is added on top of the scaled value: loadedAcce 1 with no bonuses gives
			// 0.72 + 1.2 + 0.5 = 2.42.
			useAcce += loadedAcce * 1.2f + 0.5f;
			useDece += loadedDece * 1.2f + 0.5f;
		}
		shipValue.Conceal += shipValue.Conceal * (camoConcealRate + (float)CommonFunc.GetShipPropertyValue(shipValue.Property, 25) * 0.01f);
		// The bonus is truncated to an int before it is added to MaxHP.
		shipValue.MaxHP += (int)((float)shipValue.MaxHP * (camoHpRate + (float)CommonFunc.GetShipPropertyValue(shipValue.Property, 11) * 0.01f));
		// Boosted armor goes into temdeckArmor and tembeltArmor, leaving the base arrays
		// untouched; the tem arrays need at least the same length.
		for (int k = 0; k < shipValue.deckArmor.Length; k++)
		{
			int deckArmorValue = shipValue.deckArmor[k];
			deckArmorValue += (int)((float)deckArmorValue * (camoArmorRate + (float)CommonFunc.GetShipPropertyValue(shipValue.Property, 12) * 0.01f));
			shipValue.temdeckArmor[k] = deckArmorValue;
		}
		for (int l = 0; l < shipValue.beltArmor.Length; l++)
		{
			int beltArmorValue = shipValue.beltArmor[l];
			beltArmorValue += (int)((float)beltArmorValue * (camoArmorRate + (float)CommonFunc.GetShipPropertyValue(shipValue.Property, 12) * 0.01f));
			shipValue.tembeltArmor[l] = beltArmorValue;
		}
		shipValue.EffectiveSightRange += shipValue.EffectiveSightRange * (camoSightRate + (float)CommonFunc.GetShipPropertyValue(shipValue.Property, 14) * 0.01f);
	}

	/// <summary>
	/// Points 0 and 3 sit on the centerline at 85% of floatPointsFront toward bow and stern; points
	/// 1 and 2 sit at negative X and points 4 and 5 at positive X, split fore and aft by
	/// floatPointsLeftZ. All lie at local height 0.
	/// </summary>
	public void SetFloatPoints()
	{
		if (floatPoints == null || floatPoints.Length != 6)
		{
			floatPoints = new Vector3[6];
		}
		floatPoints[0] = new Vector3(0f, 0f, shipData.shipData[0].floatPointsFront * 0.85f);
		floatPoints[1] = new Vector3(shipData.shipData[0].floatPointsLeftX * -1f, 0f, shipData.shipData[0].floatPointsLeftZ);
		floatPoints[2] = new Vector3(shipData.shipData[0].floatPointsLeftX * -1f, 0f, shipData.shipData[0].floatPointsLeftZ * -1f);
		floatPoints[3] = new Vector3(0f, 0f, shipData.shipData[0].floatPointsFront * 0.85f * -1f);
		floatPoints[4] = new Vector3(shipData.shipData[0].floatPointsLeftX, 0f, shipData.shipData[0].floatPointsLeftZ);
		floatPoints[5] = new Vector3(shipData.shipData[0].floatPointsLeftX, 0f, shipData.shipData[0].floatPointsLeftZ * -1f);
	}

	/// <summary>
	/// Snaps the actual speed and also sets the throttle fraction so ShipMovement keeps it: 15 with
	/// _useMaxSpeed 30 gives objectSpeed 0.5. Rotation momentum is cleared.
	/// </summary>
	public void ChangeShipSpeed(float objectSpeed)
	{
		if (!(shipValue == null))
		{
			shipValue.objectSpeed = objectSpeed / _useMaxSpeed;
			moveSpeed = objectSpeed;
			m_rigi.velocity = moveSpeed * 0.26f * base.transform.forward;
			m_rigi.angularVelocity = Vector3.zero;
		}
	}

	/// <summary>
	/// Only an upper cap is applied. Target 40 with _useMaxSpeed 30 sets moveSpeed 30 and returns
	/// 1. objectSpeed is not changed, so the next ShipMovement step moves moveSpeed back toward the
	/// throttle target.
	/// </summary>
	public float SetShipSpeedUnderMaxSpeed(float targetSpeed)
	{
		moveSpeed = targetSpeed;
		if (_useMaxSpeed > targetSpeed)
		{
			moveSpeed = targetSpeed;
		}
		else
		{
			moveSpeed = _useMaxSpeed;
		}
		m_rigi.velocity = moveSpeed * 0.26f * base.transform.forward;
		return Mathf.Clamp(moveSpeed / _useMaxSpeed, -1f, 1f);
	}

	/// <summary>
	/// Teleports the ship with pitch and roll cleared, then ResetPosition publishes the new
	/// transform and resamples sea heights so buoyancy uses the new spot.
	/// </summary>
	public void ChangeShipPosition(Vector3 newPos, float RotY)
	{
		if (!(shipValue == null))
		{
			base.transform.position = newPos;
			base.transform.eulerAngles = new Vector3(0f, RotY, 0f);
			m_rigi.angularVelocity = Vector3.zero;
			turningAngle = 0f;
			ResetPosition();
		}
	}

	/// <summary>
	/// Copies only linear velocity from the other ship's manager; rotation is left as it is.
	/// </summary>
	public void FollowTargetShip(Wars_ShipLocalValue targetShip)
	{
		m_rigi.velocity = targetShip.GetComponent<Wars_ShipManager>().m_rigi.velocity;
	}

	/// <summary>
	/// objectSpeed is left unchanged, so ShipMovement accelerates again toward the old throttle
	/// target on its next step.
	/// </summary>
	public void ShipManageToStop()
	{
		moveSpeed = 0f;
		turningAngle = 0f;
	}

	/// <summary>
	/// Power stays full above 35% of max HP and falls linearly below it: 7% HP gives 0.07/0.35 =
	/// 0.2.
	/// </summary>
	public void CalMaxPower()
	{
		if (!NOT_SLOW_DOWN_AT_LOW_HP)
		{
			maxPower = Mathf.Clamp((float)shipValue.hp / (float)shipData.maxHp, 0f, 0.35f) / 0.35f;
		}
	}

	private void Update()
	{
		if (!enableShip)
		{
			return;
		}
	}

	/// <summary>
	/// Centre of mass is forced back to the origin every step, and a live ship is kept awake so
	/// forces apply.
	/// </summary>
	private void FixedUpdate()
	{
		if (!enableShip)
		{
			return;
		}
		if (m_rigi.centerOfMass != Vector3.zero)
		{
			m_rigi.centerOfMass = Vector3.zero;
		}
		if (!shipValue.sunk && m_rigi.IsSleeping())
		{
			m_rigi.WakeUp();
		}
		if (shipData.type == HULLClASSIFICATION.DD)
		{
			if (shipValue.smoking)
			{
				smokingTime += Time.deltaTime;
				// A new cloud is placed when elapsed time passes smokeCount times the average
				// lifetime, or when the smoke point has moved past 35% of the pooled cloud's scale
				// from the last cloud. With lifetimes 8 and 12 the average is 10, so the third
				// cloud comes after 20 s unless the ship moves first.
				if ((float)smokeCount * ((shipValue.smokePoint.minLife + shipValue.smokePoint.maxLife) / 2f) < smokingTime || !(Vector3.Distance(shipValue.smokePoint.transform.position, lastSmokingPosition) <= shipValue.smokePool[0].transform.localScale.x * 0.35f))
				{
					// The count rises even when RequestSmoke returns null, while the last position
					// changes only when a cloud is placed.
					smokeCount++;
					Wars_SmokeControl wars_SmokeControl = shipValue.RequestSmoke();
					if (wars_SmokeControl != null)
					{
						wars_SmokeControl.transform.position = shipValue.smokePoint.transform.position;
						wars_SmokeControl.StartSmoking(shipValue.playerTeam, (shipValue.smokePoint.minLife + shipValue.smokePoint.maxLife) / 2f, wars_SmokeControl.transform.localScale.x);
						lastSmokingPosition = shipValue.smokePoint.transform.position;
					}
				}
				// Sinking or reaching maxSmoke ends the screen and restores the start state,
				// including the far sentinel position.
				if (smokingTime >= maxSmoke || shipValue.sunk)
				{
					smokingTime = 0f;
					shipValue.smoking = false;
					lastSmokingPosition = new Vector3(1000f, 1000f, 1000f);
					smokeCount = 0;
					shipValue.smokePoint.backToList();
				}
			}
			else if (shipValue.isPlayer && shipValue.smokingCD > 0f)
			{
				shipValue.smokingCD -= Time.deltaTime;
				if (shipValue.smokingCD <= 0f)
				{
					shipValue.smokingCD = 0f;
				}
			}
		}
		if (shipData.type != HULLClASSIFICATION.CG)
		{
			ShipMovement();
		}
		if (shipValue.sunk)
		{
			if (smoke != null)
			{
				smoke.emissionRate = 0f;
			}
			if (sunkDelay != 0f)
			{
				sunkDelay -= Time.deltaTime;
				if (sunkDelay <= 0f)
				{
					if (meParticle != null)
					{
						meParticle.parent = null;
					}
					sunkDelay = 0f;
				}
			}
			// Sunk ships gain mass until it reaches maxDisplace*(overFloatRate+0.1). With
			// maxDisplace 10000, overFloatRate 1.2 and displacement 8000: target 13000, gain
			// 5000*0.2 = 1000 per second.
			if (m_rigi.mass < (float)shipData.shipData[0].maxDisplace * (shipData.shipData[0].overFloatRate + 0.1f))
			{
				m_rigi.mass += ((float)shipData.shipData[0].maxDisplace * (shipData.shipData[0].overFloatRate + 0.1f) - shipValue.displacement) * 0.2f * Time.deltaTime;
			}
		}
		else
		{
			// lastHP trails hp by about a second, so ShipSunkDamagePart sees the HP from before
			// the final hit.
			if (lastHP != shipValue.hp && timer == 0f)
			{
				timer = 1f;
			}
			if (smoke != null)
			{
				// Damage smoke shows below 35% HP and only while the ship is above y -0.5.
				if ((float)shipValue.hp / (float)shipData.maxHp < 0.35f)
				{
					if (base.transform.position.y > -0.5f)
					{
						if (smoke.emissionRate != 3f)
						{
							smoke.emissionRate = 3f;
						}
						if (!smoke.isPlaying)
						{
							smoke.Play();
						}
					}
					else
					{
						smoke.emissionRate = 0f;
					}
				}
				else
				{
					smoke.emissionRate = 0f;
				}
			}
			if (timer != 0f)
			{
				timer -= Time.deltaTime;
			}
			if (timer < 0f)
			{
				timer = 0f;
				lastHP = shipValue.hp;
			}
		}
		// QUpdate runs after movement in the same step.
		QUpdate();
	}

	private void QUpdate()
	{
		if (!(m_rigi == null))
		{
			// Submarine depth control: depth is a 0..1 command, and running out of dive time
			// forces it to 0 (surface).
			if (!shipValue.sunk && shipData.type == HULLClASSIFICATION.SS)
			{
				if (shipValue.diveTime <= 0f)
				{
					shipValue.depth = 0f;
				}
				shipValue.depth = Mathf.Clamp01(shipValue.depth);
				if (!shipValue.syncPosB)
				{
					// With depth 0.5 and initDepth -5 the target is 0.5*-200 - 5 = -105; depth 0
					// gives 0.
					targetDepth = ((shipValue.depth == 0f) ? 0f : (shipValue.depth * 200f * -1f + shipData.subData[0].initDepth));
					if (currentDepth.y > targetDepth)
					{
						// currentDepth moves toward the target at diveSpeed per second without
						// overshooting, and the hydroplanes tilt +15 degrees while descending and
						// -15 degrees while rising.
						currentDepth.y -= shipData.subData[0].diveSpeed * Time.deltaTime;
						if (currentDepth.y < targetDepth)
						{
							currentDepth.y = targetDepth;
						}
						HydroplaneControl(15f);
					}
					else if (currentDepth.y < targetDepth)
					{
						currentDepth.y += shipData.subData[0].diveSpeed * Time.deltaTime;
						if (currentDepth.y > targetDepth)
						{
							currentDepth.y = targetDepth;
						}
						HydroplaneControl(-15f);
					}
					else
					{
						HydroplaneControl(0f);
					}
					if (currentDepth.y != m_rigi.position.y)
					{
						// Speed blends by depth: at currentDepth 0, cos 90° is 0 and the result is
						// maxSpeed; when currentDepth equals maxDepth, cos 180° is -1 and the
						// result is uwMaxSpeed. It is clamped to 0..maxSpeed.
						_useMaxSpeed = Mathf.Clamp((maxSpeed - shipData.subData[0].uwMaxSpeed) * (1f - Mathf.Cos((currentDepth.y / shipData.subData[0].maxDepth * 90f + 90f) * Mathf.Deg2Rad) * -1f) + shipData.subData[0].uwMaxSpeed, 0f, maxSpeed);
					}
				}
				else
				{
					// With syncPosB set, the given posY is taken directly, becomes the new
					// targetDepth, and the flag is cleared after one use.
					m_rigi.position = new Vector3(m_rigi.position.x, shipValue.posY, m_rigi.position.z);
					if (currentDepth.y != m_rigi.position.y)
					{
						_useMaxSpeed = Mathf.Clamp((maxSpeed - shipData.subData[0].uwMaxSpeed) * (1f - Mathf.Cos((currentDepth.y / shipData.subData[0].maxDepth * 90f + 90f) * Mathf.Deg2Rad) * -1f) + shipData.subData[0].uwMaxSpeed, 0f, maxSpeed);
					}
					targetDepth = m_rigi.position.y;
					shipValue.syncPosB = false;
				}
				// Below diveDepth dive time drains; shallower than periscopeDepth it drains at
				// 75%. With diveDuration 60 and dtUse 1, a deep dive lasts 60 s and a shallow one
				// 80 s. On the surface it refills at 1 per second up to diveDuration.
				shipValue.diving = m_rigi.position.y < shipData.subData[0].diveDepth;
				if (shipValue.diving)
				{
					if (m_rigi.position.y > shipData.subData[0].periscopeDepth)
					{
						shipValue.diveTime -= 0.75f * dtUse * Time.deltaTime;
					}
					else
					{
						shipValue.diveTime -= dtUse * Time.deltaTime;
					}
				}
				else if (shipValue.diveTime < shipData.subData[0].diveDuration)
				{
					shipValue.diveTime += Time.deltaTime;
					if (shipValue.diveTime > shipData.subData[0].diveDuration)
					{
						shipValue.diveTime = shipData.subData[0].diveDuration;
					}
				}
			}
		}
	}

	private void LateUpdate()
	{
		if (shipValue != null)
		{
			// Reset every frame so the per-frame audio count in shipValue starts from zero.
			shipValue.audioPlayed = 0;
		}
	}

	/// <summary>
	/// True as soon as any body renderer is visible to a camera.
	/// </summary>
	private bool CheckObjectVisible()
	{
		bool result = false;
		for (int i = 0; i < shipValue.shipElements.ShipBodyRenderers.Length; i++)
		{
			if (shipValue.shipElements.ShipBodyRenderers[i].isVisible)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	private void ShipMovement()
	{
		// The transform is published every step, before the early exit below.
		shipValue.ShipForward = base.transform.forward;
		shipValue.ShipRight = base.transform.right;
		shipValue.ShipPosition = base.transform.position;
		shipValue.ToWorld = base.transform.localToWorldMatrix;
		shipValue.isShipVisible = CheckObjectVisible();
		if (_lastRigidPos == m_rigi.position && _lastRigidPos != Vector3.zero)
		{
			return;
		}
		_lastRigidPos = m_rigi.position;
		float steerDegrees = 0f;
		float speedLimit = 0f;
		// Throttle sign picks the limit: forward uses _useMaxSpeed, reverse uses the magnitude of
		// _useMinSpeed.
		speedLimit = ((!(shipValue.objectSpeed >= 0f)) ? Mathf.Abs(_useMinSpeed) : _useMaxSpeed);
		shipValue.turnAngle = Mathf.Clamp(shipValue.turnAngle, -1f, 1f);
		if (!shipValue.sunk)
		{
			shipValue.objectSpeed = Mathf.Clamp(shipValue.objectSpeed, -1f, 1f);
		}
		else
		{
			shipValue.objectSpeed = 0f;
		}
		// With objectSpeed 0.5, maxPower 1 and limit 30, moveSpeed approaches 15 at the rate set
		// by acceleration or deceleration.
		moveSpeed = DampSpeed(moveSpeed, shipValue.objectSpeed * maxPower * speedLimit);
		// With useTurnLag 8 and a 0.02 s step, turningAngle closes 1.6% of the gap to the rudder
		// command per step.
		turningAngle += (shipValue.turnAngle - turningAngle) * useTurnLag * Time.fixedDeltaTime * 0.1f;
		// Game mode 10 moves the ship directly: yaw is set and MovePosition advances
		// moveSpeed*0.26 per second (1.3/5). Dividing moveSpeed by its own magnitude flips
		// steering in reverse.
		if (Wars_Values.gameMode == 10)
		{
			if (moveSpeed != 0f)
			{
				steerDegrees = TurningForce(moveSpeed, _useMaxSpeed) * turningAngle * _maxTurnAngle / 9f * Time.fixedDeltaTime * (moveSpeed / Mathf.Abs(moveSpeed));
			}
			Quaternion steeredRotation = ((!shipValue.sunk) ? Quaternion.Euler(new Vector3(0f, m_rigi.rotation.eulerAngles.y + steerDegrees, 0f)) : Quaternion.Euler(new Vector3(m_rigi.rotation.eulerAngles.x, m_rigi.rotation.eulerAngles.y + steerDegrees, m_rigi.rotation.eulerAngles.z)));
			m_rigi.rotation = steeredRotation;
			m_rigi.MovePosition(base.transform.position + moveSpeed * base.transform.forward * 1.3f / 5f * Time.fixedDeltaTime);
		}
		else
		{
			if (moveSpeed != 0f)
			{
				// Steering angle scales with TurningForce, rudder and max turn angle/9. It tilts
				// the thrust direction sideways in local space instead of rotating the ship.
				steerDegrees = TurningForce(moveSpeed, _useMaxSpeed) * turningAngle * _maxTurnAngle / 9f * -1f;
			}
			Vector3 thrustDirection = new Vector3(Mathf.Sin(steerDegrees * Mathf.Deg2Rad), 0f, Mathf.Cos(steerDegrees * Mathf.Deg2Rad));
			thrustDirection = ((!(thrustDirection != Vector3.zero)) ? new Vector3(base.transform.forward.x, 0f, base.transform.forward.z) : base.transform.TransformDirection(thrustDirection));
			int forcePointIndex = 0;
			// Indices follow the order in which forcePoint was built, so forceHeight lines up with
			// each propeller; a propeller at or above the surface pushes nothing.
			if (_toTotalLength > 0)
			{
				for (int i = 0; shipValue.shipElements.acPropellers != null && i < shipValue.shipElements.acPropellers.Length; i++)
				{
					if (!forceHeight[forcePointIndex])
					{
						m_rigi.AddForceAtPosition(moveSpeed * thrustDirection * speedPara, shipValue.shipElements.acPropellers[i].position);
					}
					forcePointIndex++;
				}
				for (int j = 0; shipValue.shipElements.cwPropellers != null && j < shipValue.shipElements.cwPropellers.Length; j++)
				{
					if (!forceHeight[forcePointIndex])
					{
						m_rigi.AddForceAtPosition(moveSpeed * thrustDirection * speedPara, shipValue.shipElements.cwPropellers[j].position);
					}
					forcePointIndex++;
				}
			}
			else if (!forceHeight[forcePointIndex])
			{
				m_rigi.AddForceAtPosition(moveSpeed * 1.3f / 5f * m_rigi.mass * m_rigi.drag / Mathf.Clamp01((50f - m_rigi.drag) / 50f) * thrustDirection, base.transform.position + base.transform.forward * -20f);
			}
			// sideSlip is 0 when moving straight ahead and 1 when sliding sideways; it scales how much
			// sideways velocity is turned toward the bow and how much turning resistance is
			// applied.
			float sideSlip = 1f - Mathf.Abs(Vector3.Dot(base.transform.forward, m_rigi.velocity.normalized));
			// Scaled yaw rate kept for CheckSeaHeight's heel effect.
			_angleDiff = m_rigi.angularVelocity.y / Time.fixedDeltaTime / 5f;
			Vector2 flatVelocity = new Vector2(m_rigi.velocity.x, m_rigi.velocity.z);
			float magnitude = flatVelocity.magnitude;
			// Horizontal velocity bends toward the bow, or toward the stern in reverse, keeping
			// its size; the blend weight is sideSlip*_dynamicEffect per second.
			flatVelocity = Vector2.Lerp(flatVelocity, new Vector2(base.transform.forward.x, base.transform.forward.z) * magnitude * Mathf.Sign(moveSpeed), sideSlip * _dynamicEffect * Time.fixedDeltaTime);
			m_rigi.velocity = new Vector3(flatVelocity.x, m_rigi.velocity.y, flatVelocity.y);
			Vector3 normalized = m_rigi.velocity.normalized;
			normalized.y = 0f;
			// Resistance opposes horizontal motion in proportion to speed as a fraction of the
			// configured max speed, sideSlip and mass.
			m_rigi.AddForce(normalized * _turnnigResist * (magnitude / 0.26f / shipData.maxSpeed) * sideSlip * -1f * m_rigi.mass);
			for (int k = 0; k < floatPointWorld.Length; k++)
			{
				if (floatPointWorld[k].y < seaHeight[k])
				{
					// Each float point below the sea gets an upward force from effective
					// displacement times immersion depth, clamped to maxDisplace*overFloatRate,
					// times gravity, divided by six. Flooding reduces displacement by up to half.
					// Displacement 8000, flooding at 10% of MaxHP, floatPower 1 and one torpedo
					// hit: loss 2400, effective 5600. TorpHits 0 counts as 1.
					m_rigi.AddForceAtPosition(Vector3.up * Mathf.Clamp((shipValue.displacement - Mathf.Min(shipValue.displacement * 3f * (float)shipValue.FloodingDamage / (float)shipValue.MaxHP * shipValue.floatPower[k] / (float)((shipValue.TorpHits == 0) ? 1 : shipValue.TorpHits), shipValue.displacement * 0.5f)) * (seaHeight[k] - floatPointWorld[k].y), 0f, (float)shipData.shipData[0].maxDisplace * shipData.shipData[0].overFloatRate) * Physics.gravity.y * -1f / (float)floatPoints.Length, floatPointWorld[k], ForceMode.Force);
				}
			}
		}
		Vector3 localAngularVelocity = base.transform.InverseTransformDirection(m_rigi.angularVelocity);
		// Each local axis keeps (50 - waterDrag)/50 of its spin per step: waterDrag.y 5 keeps 90%.
		// Vertical velocity is damped the same way by heightDrag.
		localAngularVelocity = new Vector3(localAngularVelocity.x * ((50f - shipData.shipData[0].waterDrag.x) / 50f), localAngularVelocity.y * ((50f - shipData.shipData[0].waterDrag.y) / 50f), localAngularVelocity.z * ((50f - shipData.shipData[0].waterDrag.z) / 50f));
		m_rigi.angularVelocity = base.transform.TransformDirection(localAngularVelocity);
		m_rigi.velocity = new Vector3(m_rigi.velocity.x, m_rigi.velocity.y * ((50f - shipData.shipData[0].heightDrag) / 50f), m_rigi.velocity.z);
		if (!shipValue.sunk)
		{
			if (Wars_Values.gameMode == 10)
			{
				// In game mode 10, surface ships other than CG are pinned to y 0, and submarines
				// are only stopped from rising above 0.
				if (shipData.type != HULLClASSIFICATION.CG && shipData.type != HULLClASSIFICATION.SS)
				{
					m_rigi.position = new Vector3(m_rigi.position.x, 0f, m_rigi.position.z);
				}
				else if (shipData.type == HULLClASSIFICATION.SS && m_rigi.position.y > 0f)
				{
					m_rigi.position = new Vector3(m_rigi.position.x, 0f, m_rigi.position.z);
				}
			}
			// Visual only: for the player, propellers spin 700 degrees per second at full
			// throttle, in opposite directions for the two sets, and rudders turn up to 35
			// degrees.
			if (shipValue.isPlayer)
			{
				if (shipValue.shipElements.acPropellers != null)
				{
					for (int l = 0; l < shipValue.shipElements.acPropellers.Length; l++)
					{
						shipValue.shipElements.acPropellers[l].Rotate(0f, 0f, shipValue.objectSpeed * maxPower * 700f * Time.fixedDeltaTime);
					}
				}
				if (shipValue.shipElements.cwPropellers != null)
				{
					for (int m = 0; m < shipValue.shipElements.cwPropellers.Length; m++)
					{
						shipValue.shipElements.cwPropellers[m].Rotate(0f, 0f, shipValue.objectSpeed * maxPower * -700f * Time.fixedDeltaTime);
					}
				}
				if (shipValue.shipElements.rudders != null)
				{
					for (int n = 0; n < shipValue.shipElements.rudders.Length; n++)
					{
						shipValue.shipElements.rudders[n].localEulerAngles = new Vector3(0f, 35f * shipValue.turnAngle * -1f, 0f);
					}
				}
			}
		}
		shipValue.trueSpeed = new Vector3(m_rigi.velocity.x, 0f, m_rigi.velocity.z).magnitude / 0.26f;
		shipValue.trueTurn = turningAngle;
		shipValue.trueTurnAngle = m_rigi.angularVelocity.y;
		// A pending position sync snaps X and Z (and Y for submarines) and yaw, keeps pitch and
		// roll, republishes the transform, and clears the flag after one use.
		if (shipValue.syncPosA)
		{
			if (shipData.type != HULLClASSIFICATION.SS)
			{
				m_rigi.position = new Vector3(shipValue.posX, shipValue.transform.position.y, shipValue.posZ);
			}
			else
			{
				m_rigi.position = new Vector3(shipValue.posX, shipValue.posY, shipValue.posZ);
			}
			Quaternion syncedRotation = Quaternion.Euler(new Vector3(shipValue.transform.eulerAngles.x, shipValue.rotY, shipValue.transform.eulerAngles.z));
			m_rigi.rotation = syncedRotation;
			base.transform.position = m_rigi.position;
			base.transform.eulerAngles = new Vector3(shipValue.transform.eulerAngles.x, shipValue.rotY, shipValue.transform.eulerAngles.z);
			shipValue.ShipForward = base.transform.forward;
			shipValue.ShipRight = base.transform.right;
			shipValue.ShipPosition = base.transform.position;
			shipValue.ToWorld = base.transform.localToWorldMatrix;
			shipValue.syncPosA = false;
		}
		if (!shipValue.sunk)
		{
			// Euler angles run 0..360, so they are mapped to -180..180 first: 350 becomes -10.
			// Roll is then limited to ±75 degrees and pitch to ±20.
			_filpZ = base.transform.eulerAngles.z;
			if (_filpZ >= 180f)
			{
				_filpZ -= 360f;
			}
			else if (_filpZ <= -180f)
			{
				_filpZ += 360f;
			}
			if (Mathf.Abs(_filpZ) > 75f)
			{
				base.transform.eulerAngles = new Vector3(shipValue.transform.eulerAngles.x, shipValue.transform.eulerAngles.y, 75f * Mathf.Sign(_filpZ));
				Quaternion clampedRollRotation = Quaternion.Euler(base.transform.eulerAngles);
				m_rigi.rotation = clampedRollRotation;
			}
			_filpZ = base.transform.eulerAngles.x;
			if (_filpZ >= 180f)
			{
				_filpZ -= 360f;
			}
			else if (_filpZ <= -180f)
			{
				_filpZ += 360f;
			}
			if (Mathf.Abs(_filpZ) > 20f)
			{
				base.transform.eulerAngles = new Vector3(20f * Mathf.Sign(_filpZ), shipValue.transform.eulerAngles.y, shipValue.transform.eulerAngles.z);
				Quaternion clampedPitchRotation = Quaternion.Euler(base.transform.eulerAngles);
				m_rigi.rotation = clampedPitchRotation;
			}
			// A live ship's height stays within half a unit of the wave band; submarines are only
			// kept from rising above it.
			if (m_rigi.position.y > OceanControlSystem.waveHeight + OceanControlSystem.waveAmplitude + 0.5f)
			{
				m_rigi.position = new Vector3(m_rigi.position.x, OceanControlSystem.waveHeight + OceanControlSystem.waveAmplitude + 0.5f, m_rigi.position.z);
			}
			else if (shipData.type != HULLClASSIFICATION.SS && m_rigi.position.y < OceanControlSystem.waveHeight - OceanControlSystem.waveAmplitude - 0.5f)
			{
				m_rigi.position = new Vector3(m_rigi.position.x, OceanControlSystem.waveHeight - OceanControlSystem.waveAmplitude - 0.5f, m_rigi.position.z);
			}
		}
		if (shipValue.shipElements.surfacePartS != null && shipValue.shipElements.surfacePartS.Length > 0)
		{
			for (int surfacePartIndex = 0; surfacePartIndex < shipValue.shipElements.surfacePartS.Length; surfacePartIndex++)
			{
				if (!(shipValue.shipElements.surfacePartS[surfacePartIndex] != null))
				{
					continue;
				}
				// Surface particles emit only while their emitter lies within half a unit of y 0.
				if (shipValue.shipElements.surfacePartS[surfacePartIndex].transform.position.y > -0.5f)
				{
					if (shipValue.shipElements.surfacePartS[surfacePartIndex].transform.position.y < 0.5f)
					{
						shipValue.shipElements.surfacePartS[surfacePartIndex].enableEmission = true;
					}
					else
					{
						shipValue.shipElements.surfacePartS[surfacePartIndex].enableEmission = false;
					}
				}
				else
				{
					shipValue.shipElements.surfacePartS[surfacePartIndex].enableEmission = false;
				}
			}
		}
		if (shipValue.shipElements.shipSteam == null)
		{
			return;
		}
		for (int steamIndex = 0; steamIndex < shipValue.shipElements.shipSteam.Length; steamIndex++)
		{
			if (!shipValue.sunk)
			{
				if (!shipValue.smoking)
				{
					// Steam grows with the magnitude of the throttle: emission, speed, lifetime
					// and alpha each equal the minimum plus |objectSpeed| times the range, with
					// alpha given in 0..255 and divided by 255.
					shipValue.shipElements.shipSteam[steamIndex].wParticles.emissionRate = shipValue.shipElements.shipSteam[steamIndex].minEmit + Mathf.Abs(shipValue.objectSpeed) * shipValue.shipElements.shipSteam[steamIndex].emitDiff;
					shipValue.shipElements.shipSteam[steamIndex].wParticles.startSpeed = shipValue.shipElements.shipSteam[steamIndex].minSpeed + Mathf.Abs(shipValue.objectSpeed) * shipValue.shipElements.shipSteam[steamIndex].speedDiff;
					shipValue.shipElements.shipSteam[steamIndex].wParticles.startLifetime = shipValue.shipElements.shipSteam[steamIndex].minLife + Mathf.Abs(shipValue.objectSpeed) * shipValue.shipElements.shipSteam[steamIndex].liftDiff;
					shipValue.shipElements.shipSteam[steamIndex].wParticles.startColor = new Color(shipValue.shipElements.shipSteam[steamIndex].wParticles.startColor.r, shipValue.shipElements.shipSteam[steamIndex].wParticles.startColor.g, shipValue.shipElements.shipSteam[steamIndex].wParticles.startColor.b, (shipValue.shipElements.shipSteam[steamIndex].minTransparent + Mathf.Abs(shipValue.objectSpeed) * shipValue.shipElements.shipSteam[steamIndex].transDiff) / 255f);
					shipValue.shipElements.shipSteam[steamIndex].wParticles.gravityModifier = 0.01f;
				}
				else
				{
					// While smoking, the smoke emitter is tuned once per step (on index 0) and
					// every steam emitter is turned off.
					if (steamIndex == 0)
					{
						shipValue.smokePoint.wParticles.emissionRate = shipValue.smokePoint.minEmit + Mathf.Abs(shipValue.objectSpeed) * shipValue.smokePoint.emitDiff;
						shipValue.smokePoint.wParticles.startLifetime = shipValue.smokePoint.minLife + Mathf.Abs(shipValue.objectSpeed) * shipValue.smokePoint.liftDiff;
					}
					shipValue.shipElements.shipSteam[steamIndex].wParticles.emissionRate = 0f;
				}
			}
			else
			{
				shipValue.shipElements.shipSteam[steamIndex].wParticles.emissionRate = 0f;
			}
		}
	}

	/// <summary>
	/// Only the player's hydroplanes move; the angle steps toward the target at 20 degrees per
	/// second and stops on it.
	/// </summary>
	private void HydroplaneControl(float targetAngle)
	{
		if (shipValue.shipElements.hydroplane == null)
		{
			return;
		}
		if (!shipValue.isPlayer)
		{
			return;
		}
		if (hydroValue == targetAngle)
		{
			return;
		}
		if (hydroValue < targetAngle)
		{
			hydroValue += 20f * Time.deltaTime;
			if (hydroValue > targetAngle)
			{
				hydroValue = targetAngle;
			}
		}
		else if (hydroValue > targetAngle)
		{
			hydroValue -= 20f * Time.deltaTime;
			if (hydroValue < targetAngle)
			{
				hydroValue = targetAngle;
			}
		}
		for (int i = 0; i < shipValue.shipElements.hydroplane.Length; i++)
		{
			shipValue.shipElements.hydroplane[i].localEulerAngles = new Vector3(hydroValue, 0f, 0f);
		}
	}

	/// <summary>
	/// With lastHP 400 and maxHP 1000, the ratio 0.4 is above 0.38, so it returns true with a 5.5 s
	/// sunkDelay; otherwise the delay is 0.
	/// </summary>
	public bool ShipSunkDamagePart()
	{
		sunkSpeed = 0.05f;
		bool hadHighHp = ((float)lastHP / ((float)maxHP * 1f) > 0.38f) ? true : false;
		sunkDelay = (hadHighHp ? 5.5f : 0f);
		return hadHighHp;
	}

	/// <summary>
	/// Sinking speed grows by 0.005 per second each second and is eight times faster above y 0.
	/// Pitch and roll drift 0.5 degrees per second in directions set by font and left, and the ship
	/// is disabled at y -20.5.
	/// </summary>
	private void SunkMotion()
	{
		sunkSpeed += 0.005f * Time.deltaTime;
		m_rigi.position = new Vector3(m_rigi.position.x, m_rigi.position.y - sunkSpeed * ((m_rigi.position.y < 0f) ? 1f : 8f) * Time.deltaTime, m_rigi.position.z);
		Quaternion sinkingRotation = Quaternion.Euler(new Vector3(m_rigi.rotation.eulerAngles.x + (float)(font ? 1 : (-1)) * 0.5f * Time.deltaTime, m_rigi.rotation.eulerAngles.y, m_rigi.rotation.eulerAngles.z + (float)(left ? 1 : (-1)) * 0.5f * Time.deltaTime));
		m_rigi.rotation = sinkingRotation;
		if (m_rigi.position.y <= -20.5f)
		{
			enableShip = false;
		}
	}

	/// <summary>
	/// Approaches the target at a fixed rate without overshooting: useAcce 2 with a 0.02 s step
	/// adds 0.04 per call. Inside FixedUpdate, Unity returns the fixed step for Time.deltaTime.
	/// </summary>
	private float DampSpeed(float speed, float tarSpeed)
	{
		if (tarSpeed > speed)
		{
			speed += useAcce * Time.deltaTime;
			if (speed > tarSpeed)
			{
				speed = tarSpeed;
			}
		}
		else if (tarSpeed < speed)
		{
			speed -= useDece * Time.deltaTime;
			if (speed < tarSpeed)
			{
				speed = tarSpeed;
			}
		}
		return speed;
	}

	/// <summary>
	/// Steering strength follows a sine of the speed ratio times 110 degrees: it peaks near 82% of
	/// max speed (90/110), and at full speed sin 110° ≈ 0.94.
	/// </summary>
	private float TurningForce(float moveSpeed, float maxSpeed, float range = 110f, float shiftValue = 0f)
	{
		float speedRatio = Mathf.Abs(moveSpeed / maxSpeed);
		return Mathf.Sin((speedRatio * range + shiftValue) * Mathf.Deg2Rad);
	}

	/// <summary>
	/// Distance is measured on the XZ plane and scaled by DistanceRate; a hidden ship keeps its
	/// last value.
	/// </summary>
	public void CalculateCameraDistance()
	{
		if (!shipValue.isShipVisible)
		{
			return;
		}
		_calCamPos.x = BattleCamera.CameraFocusPoint.x;
		_calCamPos.y = BattleCamera.CameraFocusPoint.z;
		_calShipPos.x = shipValue.ShipPosition.x;
		_calShipPos.y = shipValue.ShipPosition.z;
		shipValue.CameraDistance = Vector2.Distance(_calCamPos, _calShipPos) / Wars_Values.DistanceRate;
	}

	public void ResetPosition()
	{
		shipValue.ShipForward = base.transform.forward;
		shipValue.ShipRight = base.transform.right;
		shipValue.ShipPosition = base.transform.position;
		shipValue.ToWorld = base.transform.localToWorldMatrix;
		CheckSeaHeight();
	}

	/// <summary>
	/// Returns at once while disabled, so the registered callback does nothing before
	/// SetShipEnable(true) or after SunkMotion disables the ship.
	/// </summary>
	public void CheckSeaHeight()
	{
		if (!enableShip)
		{
			return;
		}
		CalculateCameraDistance();
		for (int i = 0; i < seaHeight.Length; i++)
		{
			// During a turn, side points whose X sign is opposite to _angleDiff are lifted by
			// |_angleDiff| times the speed fraction times _tiltPower. Centerline points (|x| <
			// 0.1) are never lifted.
			if (Mathf.Abs(floatPoints[i].x) >= 0.1f && floatPoints[i].x * _angleDiff < 0f)
			{
				floatPointWorld[i] = shipValue.ToWorld.MultiplyPoint3x4(floatPoints[i] + Vector3.up * Mathf.Abs(_angleDiff) * (moveSpeed / shipData.maxSpeed) * _tiltPower);
			}
			else
			{
				floatPointWorld[i] = shipValue.ToWorld.MultiplyPoint3x4(floatPoints[i]);
			}
			// Sea height is offset by waterLine+1. For a submarine it is capped at currentDepth.y
			// plus that offset, so buoyancy holds it at the commanded depth instead of the
			// surface.
			seaHeight[i] = OceanControlSystem.GetSeaHeight(floatPointWorld[i]) + (shipData.shipData[0].waterLine + 1f);
			if (shipData.type == HULLClASSIFICATION.SS && seaHeight[i] - (shipData.shipData[0].waterLine + 1f) > currentDepth.y)
			{
				seaHeight[i] = currentDepth.y + (shipData.shipData[0].waterLine + 1f);
			}
		}
		for (int j = 0; j < forcePoint.Length; j++)
		{
			worldPos = shipValue.ToWorld.MultiplyPoint3x4(forcePoint[j]);
			// A thrust point counts as out of the water when it is at or above the sampled sea
			// height.
			forceHeight[j] = OceanControlSystem.GetSeaHeight(worldPos) <= worldPos.y;
		}
	}

	public void OnCollisionEnter(Collision c)
	{
		// Only contacts on layers 10 or 11, with a TimeSystem instance and a live ship of another
		// team at the other collider's root, are reported with both hit parts.
		if (c.transform.gameObject.layer != 10 && c.transform.gameObject.layer != 11)
		{
			return;
		}
		if (MonoSingleton<TimeSystem>.Instance == null)
		{
			return;
		}
		if (c.contacts.Length < 1)
		{
			return;
		}
		Wars_ShipLocalValue otherShip = c.contacts[0].otherCollider.gameObject.transform.root.GetComponent<Wars_ShipLocalValue>();
		if (!otherShip)
		{
			return;
		}
		if (otherShip.sunk)
		{
			return;
		}
		if (otherShip.playerTeam == shipValue.playerTeam)
		{
			return;
		}
		Wars_SceneManage.ShipCollisionDetected(shipValue, otherShip, CheckHitPart(c.contacts[0].thisCollider.gameObject.name), CheckHitPart(c.contacts[0].otherCollider.gameObject.name));
	}

	public void OnCollisionStay(Collision c)
	{
		if (c.transform.gameObject.layer != 10 && c.transform.gameObject.layer != 8 && c.transform.gameObject.layer != 11)
		{
			// Other layers cut speed on head-on contact: with the normal fully opposite the bow
			// the cut is 35% per step, a dot of 0.75 cuts 17.5%, and a dot of 0.5 or less cuts
			// nothing. Layers 8, 10 and 11 are excluded.
			moveSpeed *= 1f - 0.35f * Mathf.Clamp01((Vector3.Dot(c.contacts[0].normal, base.transform.forward * -1f) - 0.5f) * 2f);
		}
	}

	/// <summary>
	/// Maps the collider name to a part code: 1 for MidHitBox, 2 for RearHitBox, 0 otherwise.
	/// </summary>
	public int CheckHitPart(string targetname)
	{
		if (targetname == "MidHitBox")
		{
			return 1;
		}
		if (targetname == "RearHitBox")
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Forward speeds above 0.001 become a fraction of _useMaxSpeed. Anything else becomes a
	/// negative fraction of the reverse limit: -5 with limit -10 gives -0.5.
	/// </summary>
	public float GetObjSpeedFromTargetSpeed(float targetSpeed)
	{
		if (targetSpeed > 0.001f)
		{
			return targetSpeed / _useMaxSpeed;
		}
		return 0f - Mathf.Abs(targetSpeed / _useMinSpeed);
	}

	/// <summary>
	/// Inverse of the mapping above, based on the actual moveSpeed rather than the throttle.
	/// </summary>
	public float GetEnginePower()
	{
		if (moveSpeed < 0f)
		{
			return moveSpeed / Mathf.Abs(_useMinSpeed);
		}
		return moveSpeed / _useMaxSpeed;
	}

	public void SetShipOnFire(int part, int burnTime)
	{
		if (shipValue.shipElements.ShipFire != null && shipValue.shipElements.ShipFire.Length > 0)
		{
			// The part index wraps modulo 3, so 4 becomes 1. A negative part stays negative under
			// C# remainder, and it and any index past the array are ignored.
			part %= 3;
			if (part >= 0 && part < shipValue.shipElements.ShipFire.Length)
			{
				shipValue.shipElements.ShipFire[part].GetComponent<OnShipParticle>().Play(burnTime);
			}
		}
	}

	/// <summary>
	/// Only active fire particles are stopped.
	/// </summary>
	public void CloseShipDebuff()
	{
		if (shipValue.shipElements.ShipFire != null && shipValue.shipElements.ShipFire.Length > 0)
		{
			for (int i = 0; i < shipValue.shipElements.ShipFire.Length; i++)
			{
				FireParticle = shipValue.shipElements.ShipFire[i];
				if (FireParticle.activeSelf)
				{
					FireParticle.GetComponent<OnShipParticle>().RevivedStopParticle();
				}
			}
		}
	}

	/// <summary>
	/// Setting the flag moves FixedUpdate and ShipMovement onto their sunk paths on the next step.
	/// </summary>
	public void ForceShipSunk()
	{
		if (!(shipValue == null))
		{
			shipValue.sunk = true;
		}
	}
}
