/*
 * Holds a boat's tuning limits, its steering and motor input, and its body transform. The shared
 * current boat is only what SetSingle last stored, so GetSingle gives null until SetSingle has
 * been called.
 */
using UnityEngine;

public class DW_BoatController : MonoBehaviour
{
	public float maxRigidbodyVelocity;
	public float movementSpeedMax;
	public Vector2 rotationSPeedLimit;

	// steering and motor input, -1 .. 1
	public float ctrldir;
	public float motodir;

	public Transform body;

	private static DW_BoatController _instance;

	public static DW_BoatController GetSingle ()
	{
		return _instance;
	}

	public static void SetSingle (DW_BoatController boat)
	{
		_instance = boat;
	}
}
