/*
 * Carries game state across scenes. Awake registers the instance, loads the saved coin count with
 * the field's own value as the default, and keeps its object through scene loads. Sounds play by
 * object name unless the soundOn preference is zero or below, and GainCoin writes coins back only
 * when asked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
	public int nowBoatIndex;
	public int nowlevel;
	public int gameCoins;
	public List<AudioSource> sounds = new List<AudioSource> ();

	private static Main _instance;

	void Awake ()
	{
		_instance = this;
		gameCoins = PlayerPrefs.GetInt (PlayPrefKeys.gameCoins, gameCoins);
		DontDestroyOnLoad (gameObject);
	}

	public static Main GetSingle ()
	{
		return _instance;
	}

	public bool isSoundOn
	{
		get{
			return PlayerPrefs.GetInt (PlayPrefKeys.soundOn, 1) > 0;
		}
	}

	// Plays the sound of that name, unless sound is off.
	public void PlaySound (string soundName)
	{
		if (!isSoundOn)
			return;
		for (int i = 0; i < sounds.Count; i++) {
			if (sounds [i].name == soundName) {
				sounds [i].Play ();
			}
		}
	}

	public void GainCoin (int count, bool save)
	{
		gameCoins += count;
		if (save)
			PlayerPrefs.SetInt (PlayPrefKeys.gameCoins, gameCoins);
	}
}
