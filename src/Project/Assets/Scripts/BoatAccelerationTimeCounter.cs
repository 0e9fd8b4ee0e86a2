/*
 * Measures how long the boat on this object takes to come within maxInterval of its
 * maxRigidbodyVelocity. Frame times are added to useTime until that speed is first reached, then
 * counting stops.
 */
using UnityEngine;

public class BoatAccelerationTimeCounter : MonoBehaviour {


	public DW_BoatController targetBoat;

	public float useTime;

	public bool inCount = true;

	public float maxInterval = 0.5f; //max - maxInterval

	public float maxSpeed;

	public float currentSpeed;

	public void Reset()
	{
		targetBoat = gameObject.GetComponent<DW_BoatController>();
	}

	void Start () 
	{
		if (inCount)
		{
			this.useTime = 0;
			this.maxSpeed = targetBoat.maxRigidbodyVelocity;
		}
	}

	void Update () 
	{
		if (inCount)
		{
			this.currentSpeed = this.targetBoat.rigidbody.velocity.magnitude;
			if(this.currentSpeed < this.targetBoat.maxRigidbodyVelocity - this.maxInterval )
			{
				this.useTime += Time.deltaTime;
			}
			else
			{
				this.inCount = false;  
			}
		}
	}
}
