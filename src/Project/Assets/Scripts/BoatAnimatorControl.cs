using UnityEngine;
using System.Collections.Generic;


public class BoatAnimatorControl : MonoBehaviour
{
	public DW_BoatController targetBoatControl;

	public Rigidbody shipRigidBody;

	// speed range for full paddling
	public Vector2 speedRange;
	// max pulling animation speed
	public float maxAnimatorSpeed;
	
	public float currentShipSpeed;
	// how long slow down from currentSpeed
	public float percentRangeValue;

	public float targetSpeed;

	public BoxCollider triggerCollider;

	public List<Collider> triggerInList = new List<Collider>();

	void Start () 
	{
		// Delay trigger area
		Invoke("EnableTriggerCollider", 0.2f);
	}

	public void EnableTriggerCollider()
	{
		triggerCollider.enabled = true;
	}

	void Update () 
	{
		// Any non-trigger collider inside the trigger forces full paddling speed, whatever the
		// ship speed.
		if (triggerInList.Count != 0)
		{
			targetSpeed = maxAnimatorSpeed;
		}
		else
		{
			currentShipSpeed = shipRigidBody.velocity.magnitude;
			if (currentShipSpeed < speedRange.x)
			{
				//slow down
				targetSpeed = maxAnimatorSpeed * (1 - (speedRange.x - currentShipSpeed)/(percentRangeValue));
			}
			else if (currentShipSpeed > speedRange.y)
			{
				//speed up by lifting paddle out of water
				targetSpeed = maxAnimatorSpeed *(1 - (currentShipSpeed - speedRange.y)/(percentRangeValue));
			}
			else
			{ //pull at maxspeed
				targetSpeed = maxAnimatorSpeed;
			}
		}
		// Clamped to 0..1, so a maxAnimatorSpeed above 1 acts as 1.
		targetSpeed = Mathf.Clamp(targetSpeed , 0,1);
		
		{
			targetBodyRotation = Vector3.zero;
			// Lean around z follows steering input, up to maxRotationOffset, turning at most
			// bodyRotationSpeed degrees per second.
			targetBodyRotation .z = maxRotationOffset * Mathf.Clamp(targetBoatControl.ctrldir , -1 , 1) ;
			currentBodyRotation = Vector3.MoveTowards(currentBodyRotation , targetBodyRotation , bodyRotationSpeed * Time.deltaTime);
			targetBodyTransform.localRotation = Quaternion.Euler(currentBodyRotation);
		}
	}

	public Transform targetBodyTransform;

	public float maxRotationOffset;
	
	public Vector3 targetBodyRotation;

	public Vector3 currentBodyRotation;

	public float bodyRotationSpeed = 10f;

	public void SetTurnState()
	{
	}

	void OnTriggerEnter(Collider other) 
	{ 
		// Trigger colliders are ignored, and duplicates are kept out so one exit removes the
		// entry.
		if (!other.isTrigger 
		&& (!triggerInList.Contains(other)))
		{
			triggerInList.Add(other);
		}
	} 

	
	/// <summary>
	/// OnTriggerExit is called when the Collider other has stopped touching the trigger.
	/// </summary>
	/// <param name="other">The Collider that stopped colliding.</param>
	void OnTriggerExit(Collider other)
	{
		if (!other.isTrigger 
		&& (triggerInList.Contains(other)))
		{
			triggerInList.Remove(other);
		}
	}
}
