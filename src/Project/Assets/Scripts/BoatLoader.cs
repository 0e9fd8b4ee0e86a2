/*
 * Spawns the player's chosen boat at this loader's position and rotation and registers it as the
 * single boat, then destroys the loader. The choice comes from Main's nowBoatIndex, clamped and
 * written back. Static helpers save and restore a loader transform in PlayerPrefs. A menu command
 * copies per-index tuning lists into the prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatLoader : MonoBehaviour {

	public DW_BoatController[] boatPrefabs;

	public List<float> maxRigidbodyVelocityList = new List<float>();
	public List<float> maxMovementSpeedList = new List<float>();
	public List<float> maxRotationList = new List<float>();
	public List<float> minRotationList = new List<float>();

	private static BoatLoader _instance;

	private void Awake()
	{
		// Each Awake overwrites the instance, so with several loaders the last one awakened is
		// returned, and GetInstance gives null before any Awake.
		_instance = this;
	}

	public static BoatLoader GetInstance()
	{
		return _instance;
	}

	public void LoadBoat()
	{
		DW_BoatController.SetSingle( 
			((GameObject) GameObject.Instantiate (
				boatPrefabs[ClampBoatIndex()].gameObject ,
				this.gameObject.transform.position ,
				this.gameObject.transform.rotation 
				)).GetComponent<DW_BoatController>()  
			);
		// The loader removes itself after spawning, so each loader spawns one boat.
		GameObject.Destroy(this.gameObject);
	}

	private int ClampBoatIndex()
	{
		// The clamped index is written back to Main. For example, index 7 with 3 prefabs becomes 2
		// there as well.
		Main.GetSingle().nowBoatIndex  = Mathf.Clamp(Main.GetSingle().nowBoatIndex , 0 , boatPrefabs.Length - 1);
		return Main.GetSingle().nowBoatIndex;
	}

	public static void SaveBoadLoaderTransform(Transform targetTransform)
	{
		// Position and Euler angles are stored as six floats, with keys formed by appending X, Y
		// or Z to the PlayPrefKeys prefixes.
		PlayerPrefs.SetFloat(PlayPrefKeys.boatLoaderPosition + "X" ,targetTransform.position.x );
		PlayerPrefs.SetFloat(PlayPrefKeys.boatLoaderPosition + "Y" ,targetTransform.position.y );
		PlayerPrefs.SetFloat(PlayPrefKeys.boatLoaderPosition + "Z" ,targetTransform.position.z );

		PlayerPrefs.SetFloat(PlayPrefKeys.boatLoaderRotation + "X" ,targetTransform.rotation.eulerAngles.x);
		PlayerPrefs.SetFloat(PlayPrefKeys.boatLoaderRotation + "Y" ,targetTransform.rotation.eulerAngles.y);
		PlayerPrefs.SetFloat(PlayPrefKeys.boatLoaderRotation + "Z" ,targetTransform.rotation.eulerAngles.z);

	}

	public static void LoadBoatLoaderTransform(ref Transform targetTransform)
	{
		Vector3 targetPosition;
		// Each axis falls back to the transform's current value when no key is saved, so an
		// unsaved axis is left as it was.
		targetPosition.x = PlayerPrefs.GetFloat(PlayPrefKeys.boatLoaderPosition + "X" , targetTransform.position.x);
		targetPosition.y = PlayerPrefs.GetFloat(PlayPrefKeys.boatLoaderPosition + "Y" , targetTransform.position.y);
		targetPosition.z = PlayerPrefs.GetFloat(PlayPrefKeys.boatLoaderPosition + "Z" , targetTransform.position.z);
		targetTransform.position = targetPosition;

		Vector3 targetRotation;
		targetRotation.x = PlayerPrefs.GetFloat(PlayPrefKeys.boatLoaderRotation + "X" , targetTransform.rotation.eulerAngles.x);
		targetRotation.y = PlayerPrefs.GetFloat(PlayPrefKeys.boatLoaderRotation + "Y" , targetTransform.rotation.eulerAngles.y);
		targetRotation.z = PlayerPrefs.GetFloat(PlayPrefKeys.boatLoaderRotation + "Z" , targetTransform.rotation.eulerAngles.z);
		targetTransform.rotation = Quaternion.Euler(targetRotation);
	
	}
	
	[ContextMenu("Fill Boat Info")]
	public void FillBoatInfo()
	{
		for (int i = 0; i < boatPrefabs.Length; i++) 
		{
			// All four lists are read in step with boatPrefabs, so each must have at least as many
			// entries. Each prefab's BoatPainter also gets its slot number, which prefixes that
			// boat's saved colour keys.
			boatPrefabs[i].maxRigidbodyVelocity = maxRigidbodyVelocityList[i];
			boatPrefabs[i].movementSpeedMax = maxMovementSpeedList[i];		
			boatPrefabs[i].rotationSPeedLimit.x = minRotationList[i];
			boatPrefabs[i].rotationSPeedLimit.y = maxRotationList[i];

			BoatPainter boatPainter = boatPrefabs[i].gameObject.GetComponent<BoatPainter>();
			boatPainter.boatIndex = i;
		}	
	}
}
