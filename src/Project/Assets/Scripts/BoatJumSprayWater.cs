/*
 * Plays splash particles when the parent body lands after a jump, using two heights. Rising to
 * waterSprayPosition.y arms the spray, and falling to waterSprayPosition.x fires it once and
 * disarms it. BeginSpray starts a sprayTime countdown that Update runs down before calling
 * EndSpray.
 */
using UnityEngine;
using System.Collections.Generic;

//Boat Spray Water When Boat jump End.
public class BoatJumSprayWater : MonoBehaviour {

	public bool needToSpray;

	//up y , down y .
	public Vector2 waterSprayPosition;

	public List<ParticleSystem> waterSpray;

	public Transform targetBody;


	void Start () 
	{
		targetBody = transform.parent;

		// targetBody is the parent, so this component must sit under an object with a rigidbody.
		targetRigidbody = targetBody.rigidbody;
	}

	public float sprayTime;
	public float sprayimeLeftTime;

	public Rigidbody targetRigidbody;

	public Vector3 targetVelocity;
	public Vector3 targetPosition;

	public float maxOffset = 0.1f;

	void Update ()
	{
		if (needToSpray)
		{
			if (targetBody.position.y <= waterSprayPosition.x)
			{
				BeginSpray();

				needToSpray = false;
			}
		}
		else
		{
			if (targetBody.position.y >= waterSprayPosition.y)
			{
				needToSpray = true;
			}
		}

		// Each frame, pulls the body back up if it sinks more than maxOffset below the lower
		// height, and zeroes its vertical speed. For example, x = 0 and maxOffset 0.1 holds it at
		// y = -0.1.
		if (targetBody.position.y < waterSprayPosition.x - maxOffset)
		{
			targetPosition = targetBody.position;
			targetPosition.y = waterSprayPosition.x - maxOffset;
			targetBody.position = targetPosition;

			targetVelocity = targetBody.rigidbody.velocity;
			targetVelocity.y = 0;
			targetBody.rigidbody.velocity= targetVelocity;
		}

		// CountDown 

		if (sprayimeLeftTime > 0f)
		{
			sprayimeLeftTime -= Time.deltaTime;

			if (sprayimeLeftTime <= 0f)
			{
				sprayimeLeftTime = -1;
				
				EndSpray();


			}
		}
	}

	[ContextMenu("BeginSpray")]
	public void BeginSpray()
	{
		for (int i = 0; i < waterSpray.Count; i++) 
		{
			if (!waterSpray[i].isPlaying)
			{
				waterSpray[i].Play();
			}	
		}
		sprayimeLeftTime = sprayTime;
		// Play Sound
		Main.GetSingle().PlaySound("waterSpray");
	}

	[ContextMenu("EndSpray")]
	public void EndSpray()
	{
		for (int i = 0; i < waterSpray.Count; i++) 
		{    
			if (waterSpray[i].isPlaying)
			{
				waterSpray[i].Stop();
			}
		}
	}
}
