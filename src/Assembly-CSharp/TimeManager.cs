using UnityEngine;

public class TimeManager
{
	// The game's time scale: 0 freezes the race, 1 runs it.
	public static float scale
	{
		get{
			return Time.timeScale;
		}
		set{
			Time.timeScale = value;
		}
	}
}
