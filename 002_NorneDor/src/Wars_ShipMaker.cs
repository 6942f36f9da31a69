/*
 * Holds an array of GUIText markers and has no behaviour.
 */
using UnityEngine;

public class Wars_ShipMaker : MonoBehaviour {

	public GUIText[] markers;
}
