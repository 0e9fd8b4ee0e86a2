// Stand-in for the Unity engine, not Unity itself: time, saved preferences, scenes, resources, the log, and the
// components that are plain state here (no physics, rendering, audio or animation runs behind them).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary and are gone when the run ends, unlike Unity, which
		/// keeps PlayerPrefs on disk between sessions.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		static T Get<T> (string key, T defaultValue)
		{
			object value;
			return values.TryGetValue (key, out value) && value is T ? (T)value : defaultValue;
		}

		public static int GetInt (string key, int defaultValue = 0) { return Get (key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0) { return Get (key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get (key, defaultValue); }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value; }
		public static void DeleteAll () { values.Clear (); }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		// Scenes are not written here: loading one records its name and destroys what DontDestroyOnLoad does not keep.
		public static void LoadLevel (string name)
		{
			loadedLevelName = name;
			foreach (GameObject go in EngineHost.objects.Where (g => g.live && g.transform.parentTransform == null && !g.keep).ToArray ())
				Object.Destroy (go);
		}
	}

	public static class Resources
	{
		public static Object Load (string path)
		{
			Object asset;
			return EngineHost.resources.TryGetValue (path, out asset) ? asset : null;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
	}

	public static class Physics
	{
		// No physics here: nothing is ever hit.
		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
		{
			hitInfo = default(RaycastHit);
			return false;
		}
	}

	public static class Gizmos
	{
		// Nothing is drawn here.
		public static void DrawIcon (Vector3 center, string name, bool allowScaling) { }
	}

	[AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
	public class ContextMenu : Attribute
	{
		public ContextMenu (string itemName) { }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent (Type requiredComponent) { }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();
		public Vector2 mainTextureOffset;

		public void SetColor (string name, Color color) { colors [name] = color; }
		public Color GetColor (string name) { Color c; return colors.TryGetValue (name, out c) ? c : default(Color); }
	}

	public class Sprite : Object { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class AudioSource : Behaviour
	{
		public bool mute, loop;
		/// <summary>
		/// In this stub isPlaying stays true until Stop is called, unlike Unity, where it turns
		/// false once a clip that does not loop has finished.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float> ();

		public void SetFloat (string name, float value) { floats [name] = value; }
		public float GetFloat (string name) { float v; return floats.TryGetValue (name, out v) ? v : 0; }
	}

	public class Camera : Behaviour { }
}
