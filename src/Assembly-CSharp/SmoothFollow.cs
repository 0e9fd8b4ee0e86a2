/*
 * Moves a camera rig to trail a target from behind at a set distance and height, easing yaw and
 * height with damping, then turning to look at the target. Named presets in cameraList can
 * overwrite the live settings at once or after a delay. A child named AnchorPoint is eased toward
 * positionOffset and rotationOffset, and with wall detection on, crossWallOffset pulls the anchor
 * to where a line from the target hits the cull layers. UpdateCamera runs from whichever of
 * Update, FixedUpdate or LateUpdate updateType names.
 */
using UnityEngine;
using System.Collections.Generic;

public enum SmoothFollowUpdateType
{
	Update,
	FixedUpdate,
	LateUpdate
}

/// <summary>
/// Serializable preset holding the same follow settings as the live fields of SmoothFollow, looked
/// up by its name.
/// </summary>
[System.Serializable]
public class SmoothFollowData
{
	public string name="Camera";
	public float rotationDamping;
	public float heightDamping;
	public float angleOffset;
	public float distance=10f;
	public float height=5f;
	public float distanceScale=1f;
	public Vector3 positionOffset;
	public Vector3 rotationOffset;
	public bool isDetectWall;
	public LayerMask cullLayer;
}

public class SmoothFollow : MonoBehaviour
{
	public SmoothFollowUpdateType updateType;
	
	[SerializeField]
	public Transform target;
	[SerializeField]
	public float rotationDamping;
	[SerializeField]
	public float heightDamping;
	[SerializeField]
	public float angleOffset;
	public string cameraName="Camera1";
	[SerializeField]
	public float distance=10f;
	[SerializeField]
	public float height=5f;
	[SerializeField]
	public float distanceScale=1f;
	public Vector3 positionOffset;
	public Vector3 rotationOffset;
	public bool isDetectWall;
	public LayerMask cullLayer;
	public List<SmoothFollowData> cameraList;
	/// <summary>
	/// Found by child name on the first UpdateCamera call; that call places the rig but does not
	/// move the anchor.
	/// </summary>
	private Transform AnchorPoint;
	private bool inAdjustAnchorPoint=false;
	public Vector3 crossWallOffset=Vector3.zero;
	
	public Camera followCamera;
	
	private SmoothFollowData sfdsave;

	void Start ()
	{
		// Detaching from any parent means the rig's world position is set only by UpdateCamera.
		transform.parent = null;
		followCamera=gameObject.GetComponentInChildren<Camera>();
	}
	
	public SmoothFollowData ReturnCamera (string getCameraName)
	{
		for (int i = 0; i < cameraList.Count; i++) {
			if (cameraList [i].name == getCameraName) {
				return cameraList [i];
			}
		}

		return null;
	}

	/// <summary>
	/// Replaces every preset whose name matches, not just the first; nothing is added when no name
	/// matches.
	/// </summary>
	public void FreashCameraData (string getCameraName, SmoothFollowData newData)
	{
		for (int i = 0; i < cameraList.Count; i++) {
			if (cameraList [i].name == getCameraName) {
				cameraList [i] = newData;
			}
		}
	}
	
	/// <summary>
	/// The preset is looked up now but applied by FadeChange after ftime seconds; sfdsave is
	/// shared, so a second call before then makes every pending FadeChange apply the later preset.
	/// </summary>
	public void ChangeCameraByNameWithFade (string getCameraName, float ftime = 0.5f, float keeptime = 0)
	{
		sfdsave=ReturnCamera(getCameraName);
		Invoke ("FadeChange", ftime);
	}
	
	private void FadeChange ()
	{
		if (sfdsave != null) {
			this.cameraName = sfdsave.name;
			this.distance = sfdsave.distance;
			this.height = sfdsave.height;
			this.heightDamping = sfdsave.heightDamping;
			this.rotationDamping = sfdsave.rotationDamping;
			this.distanceScale = sfdsave.distanceScale;
			this.angleOffset = sfdsave.angleOffset;
			this.positionOffset = sfdsave.positionOffset;
			this.rotationOffset = sfdsave.rotationOffset;
			this.isDetectWall = sfdsave.isDetectWall;
			this.cullLayer.value = sfdsave.cullLayer.value;
			this.crossWallOffset = Vector3.zero;
		} else {
			Debug.Log ("没有这个名字的摄像头.");
		}
	}
	
	public bool ChangeCameraByName (string getCameraName)
	{
		SmoothFollowData sfd = ReturnCamera (getCameraName);

		if (sfd != null) {
			this.cameraName = sfd.name;
			this.distance = sfd.distance;
			this.height = sfd.height;
			this.heightDamping = sfd.heightDamping;
			this.rotationDamping = sfd.rotationDamping;
			this.distanceScale = sfd.distanceScale;
			this.angleOffset = sfd.angleOffset;
			this.positionOffset = sfd.positionOffset;
			this.rotationOffset = sfd.rotationOffset;
			this.isDetectWall = sfd.isDetectWall;
			this.cullLayer.value = sfd.cullLayer.value;
			this.crossWallOffset = Vector3.zero;
			return true;
		} 
		else {
			Debug.Log ("没有这个名字的摄像头.");
			return false;
		}
	}
	
	public void UpdateCamera(bool ignoreTimedeltaTime=false,bool ignoreTimeScale=false)
	{
		if (!target)
			return;
		
		if(AnchorPoint){
			
			if(ignoreTimedeltaTime){
				AnchorPoint.localPosition=positionOffset;
				AnchorPoint.localRotation =Quaternion.Euler(rotationOffset);
			}else
			if(ignoreTimeScale){
				AnchorPoint.localPosition=Vector3.Lerp(AnchorPoint.localPosition,positionOffset+crossWallOffset,10 * Time.deltaTime);
				AnchorPoint.localRotation =Quaternion.Lerp(AnchorPoint.localRotation,Quaternion.Euler(rotationOffset),10 * Time.deltaTime);
			}else{
				AnchorPoint.localPosition=Vector3.Lerp(AnchorPoint.localPosition,positionOffset+crossWallOffset,10 * Time.deltaTime);
				AnchorPoint.localRotation =Quaternion.Lerp(AnchorPoint.localRotation,Quaternion.Euler(rotationOffset),10 * Time.deltaTime);
			}
		}else			
			AnchorPoint=transform.FindChild("AnchorPoint").transform;
			
		// Example: target yaw 30, angleOffset 180, height 5, distanceScale 1 and target y 2 give a
		// wanted yaw of 210 and a wanted height of 7.
		float wantedRotationAngle = target.eulerAngles.y + angleOffset;
		float wantedHeight = target.position.y + height * distanceScale;
 		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Each frame covers rotationDamping * deltaTime of the remaining gap, e.g. damping 3 at
		// 0.02 s covers 6%; LerpAngle takes the short way across 0/360.
		if(ignoreTimedeltaTime)
			currentRotationAngle=wantedRotationAngle;
		else
			currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

		if(ignoreTimedeltaTime)
			currentHeight=wantedHeight;
		else
			currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		transform.position = target.position;
		// Steps back from the target along the eased yaw by distance * distanceScale, then swaps
		// in the eased height, so only yaw and height are smoothed while the horizontal distance
		// stays exact.
		transform.position -= currentRotation * Vector3.forward * distance * distanceScale;
		transform.position=new Vector3 (transform.position.x, currentHeight, transform.position.z);

		transform.LookAt (target);

		if (isDetectWall) {
			RaycastHit hit;
			if (Physics.Linecast (target.position, transform.position + positionOffset, out hit, cullLayer)) {
				// Stores the hit point in the rig's local space minus positionOffset, so the
				// anchor's next goal, positionOffset + crossWallOffset, lands on the hit point.
				crossWallOffset = transform.InverseTransformPoint (hit.point) -positionOffset;
			} else {
				crossWallOffset = Vector3.zero;
			}
		}
	}

	void LateUpdate ()
	{
		if (updateType == SmoothFollowUpdateType.LateUpdate)
			UpdateCamera (false, false);
	}

	void Update ()
	{
		if (updateType == SmoothFollowUpdateType.Update)
			UpdateCamera (false, false);
	}

	void FixedUpdate ()
	{
		if (updateType == SmoothFollowUpdateType.FixedUpdate)
			UpdateCamera (false, false);
	}
}
