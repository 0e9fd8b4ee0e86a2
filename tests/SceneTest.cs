/*
 * Base class that resets the engine host, billing and remove-ads state before each test and
 * supplies shared helpers for components, sound, vector checks and captured console output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene: no objects, PlayerPrefs empty, time scale 1, billing unpaid.
public abstract class SceneTest {
	/// <summary>
	/// One fixed frame step of 0.02 s, which is 50 frames per second.
	/// </summary>
	protected const float dt = 0.02f;

	protected SceneTest() {
		EngineHost.Reset();
		ZallalinSDK.Instance().paysForTest = false;
		ZallalinSDKManager.GetInstance().hasBuyRemoveAds = false;
	}

	protected static T On<T>(GameObject go) where T : Component {
		return go.AddComponent<T>();
	}

	protected static Main MainWithSound(bool soundOn) {
		PlayerPrefs.SetInt(PlayPrefKeys.soundOn, soundOn ? 1 : 0);
		Main main = EngineHost.Add<Main>("Main");
		main.sounds.Add(EngineHost.Add<AudioSource>("waterSpray", main.transform));
		main.gameObject.SetActive(true);
		return main;
	}

	protected static void Near(Vector3 expected, Vector3 actual) {
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " expected, got " + actual);
	}

	/// <summary>
	/// Restores the console writer even if the action throws, so later tests still print normally.
	/// </summary>
	protected static string Log(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		}
		finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}
}
