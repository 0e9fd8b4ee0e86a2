/*
 * Holds the level's maximum speed value; GetInstance returns the last instance to wake.
 */
using UnityEngine;

public class LevelTimeManager : MonoBehaviour
{
	public float speedMaxValue = 15;

	private static LevelTimeManager _instance;

	void Awake ()
	{
		_instance = this;
	}

	public static LevelTimeManager GetInstance ()
	{
		return _instance;
	}
}
