using UnityEngine;
using System;
using DG.Tweening;

public enum LoadingType
{
	Normal
}

public class Loading : MonoBehaviour
{
	// Loads the scene after delay seconds (unscaled when ignoreTimeScale), then calls callback.
	public static void LoadScene (string scene, LoadingType type, Action callback = null, float delay = 0f, bool ignoreTimeScale = false)
	{
		if (delay > 0f) {
			DOVirtual.DelayedCall (delay, () => LoadScene (scene, type, callback, 0f, ignoreTimeScale), ignoreTimeScale);
			return;
		}
		Application.LoadLevel (scene);
		if (callback != null)
			callback ();
	}

	// Goes back to the race level the player is on.
	public static void LoadLevel ()
	{
		LoadScene ("Level" + Main.GetSingle ().nowlevel, LoadingType.Normal);
	}
}
