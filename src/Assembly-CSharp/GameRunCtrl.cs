/*
 * Keeps the race's on-screen control buttons and the last instance to wake.
 * ToggleControlButtonEnable sets enabled on every listed button at once and leaves their objects'
 * active state alone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameRunCtrl : MonoBehaviour
{
	public List<Button> controlButtons = new List<Button> ();

	private static GameRunCtrl _instance;

	void Awake ()
	{
		_instance = this;
	}

	// Null outside a race.
	public static GameRunCtrl GetSingle ()
	{
		return _instance;
	}

	public void ToggleControlButtonEnable (bool flag)
	{
		for (int i = 0; i < controlButtons.Count; i++) {
			controlButtons [i].enabled = flag;
		}
	}
}
