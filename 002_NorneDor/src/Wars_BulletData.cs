/*
 * Serializable bullet settings that Unity can store in an inspector field: path type, drop force,
 * three hit particle IDs and one particle name per surface hit.
 */
using System;
using UnityEngine;

[Serializable]
public class Wars_BulletData
{
	// The bullet path type
	public int pathType;
	/// <summary>
	/// The name is still serialized; it is only hidden from the inspector.
	/// </summary>
	[HideInInspector]
	public string name = string.Empty;

	public float droppingForce = 1f;
	public int[] hitParticlesID = new int[3];

	// particles
	public string HitWaterParticle = string.Empty;
	public string HitShipParticle = string.Empty;
	public string HitMountainParticle = string.Empty;
}
