/*
 * Keeps this sphere trigger under the single active boat. Each frame it copies the boat body's
 * position, sets y to 0 and moves itself there. The boat is fetched in Start, so it must already
 * be returned by GetSingle by then.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]

public class BoatAreaTrigger : MonoBehaviour {

	public SphereCollider areaColliderTrigger;
	public DW_BoatController targetBoat;
	public Transform bodyTransform;

	public Vector3 targetPosition;

	public void Reset()
	{
		name = typeof(BoatAreaTrigger).ToString() ; 
	}

	public void Awake()
	{
		bodyTransform = transform;
	}

	void Start () 
	{
		targetBoat = DW_BoatController.GetSingle();
		areaColliderTrigger.enabled = true;

		FreshPosition();
	}

	void Update () {

		FreshPosition();
	}

	private void FreshPosition()
	{
		targetPosition = targetBoat.body.position;
		targetPosition.y = 0;
		bodyTransform.position = targetPosition;
	}
}
