// Stand-in for the Unity engine, not Unity itself: the host's side of it. Whoever plays Unity (the example,
// the tests) builds prefabs, registers resources and runs frames through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>> ();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// A prefab asset: its components get no messages; Instantiate makes live copies of it.
		public static GameObject Prefab (string name, params Type[] components)
		{
			return new GameObject (name, true, components);
		}

		// An object of a scene being built: under parent, or a new root that stays inactive (no messages) until the
		// host activates it, so its fields are set first, as a scene file sets them.
		public static GameObject Node (string name, Transform parent = null, bool ui = false)
		{
			GameObject go = ui ? new GameObject (name, typeof(RectTransform)) : new GameObject (name);
			if (parent == null)
				go.SetActive (false);
			else
				go.transform.parent = parent;
			return go;
		}

		public static T Add<T> (string name, Transform parent = null, bool ui = false) where T : Component
		{
			GameObject go = Node (name, parent, ui);
			return go.GetComponent<T> () ?? go.AddComponent<T> ();
		}

		// Asset files are the engine's: the host registers what Resources.Load(path) returns.
		public static void AddResource (string path, Object asset)
		{
			resources [path] = asset;
		}

		// One frame of dt seconds: Start, FixedUpdate, Update, LateUpdate, then the Invoke calls that are due.
		public static void Frame (float dt)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			foreach (MonoBehaviour b in Running ())
				if (!b.started) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (string message in new[] { "FixedUpdate", "Update", "LateUpdate" })
				foreach (MonoBehaviour b in Running ())
					if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
						Send (b, message);
			var due = invokes.Where (i => i.Item3 <= Time.time).ToList ();
			invokes.RemoveAll (due.Contains);
			foreach (var call in due)
				if (call.Item1)
					Send (call.Item1, call.Item2);
		}

		public static void Frames (int count, float dt)
		{
			for (int i = 0; i < count; i++)
				Frame (dt);
		}

		// A new scene with nothing in it: every object gone, PlayerPrefs empty, time at rest.
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ())
				MarkDestroyed (go);
			invokes.Clear ();
			resources.Clear ();
			PlayerPrefs.DeleteAll ();
			Time.timeScale = 1;
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
			Application.loadedLevelName = string.Empty;
		}

		static List<MonoBehaviour> Running ()
		{
			return Object.FindObjectsOfType<MonoBehaviour> ().Where (b => b.enabled).ToList ();
		}

		internal static void Send (MonoBehaviour b, string name, object arg = null)
		{
			int argCount = arg == null ? 0 : 1;
			string key = b.GetType ().FullName + "." + name + argCount;
			MethodInfo method;
			if (!methods.TryGetValue (key, out method)) {
				for (Type t = b.GetType (); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethods (AllInstance | BindingFlags.DeclaredOnly)
						.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == argCount);
				methods [key] = method;
			}
			if (method == null)
				return;
			try {
				method.Invoke (b, argCount == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		internal static void Wake (MonoBehaviour b)
		{
			if (!b.awoken) {
				b.awoken = true;
				Send (b, "Awake");
			}
			if (b.enabled && !b.destroyed)
				Send (b, "OnEnable");
		}

		internal static void Activate (GameObject go, bool on)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToArray ()) {
				if (on)
					Wake (b);
				else if (b.enabled)
					Send (b, "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToArray ())
				if (child.gameObject.active)
					Activate (child.gameObject, on);
		}

		internal static void DestroyObject (GameObject go)
		{
			if (!go)
				return;
			if (go.live && go.activeInHierarchy)
				Activate (go, false);
			if (go.transform.parentTransform != null)
				go.transform.parentTransform.children.Remove (go.transform);
			MarkDestroyed (go);
		}

		static void MarkDestroyed (GameObject go)
		{
			go.destroyed = true;
			go.components.ForEach (c => c.destroyed = true);
			objects.Remove (go);
			foreach (Transform child in go.transform.children)
				MarkDestroyed (child.gameObject);
		}

		internal static void DestroyComponent (Component c)
		{
			Behaviour b = c as Behaviour;
			if (b is MonoBehaviour && b.enabled && c.gameObject.live && c.gameObject.activeInHierarchy)
				Send ((MonoBehaviour)b, "OnDisable");
			c.destroyed = true;
			c.gameObject.components.Remove (c);
		}

		// A copy of the object with its children and components; serialized fields are copied, and those
		// that point into the original point into the copy. The copy is live: it is placed, then woken.
		internal static GameObject Instantiate (GameObject original, Action<Transform> place)
		{
			var map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree (original, null, map);
			foreach (var pair in map)
				if (pair.Key is Component)
					CopyFields (pair.Key, pair.Value, map);
			copy.name = original.name + "(Clone)";
			copy.transform.localPosition = original.transform.position;
			copy.transform.localRotation = original.transform.rotation;
			if (place != null)
				place (copy.transform);
			if (copy.activeInHierarchy)
				Activate (copy, true);
			return copy;
		}

		static GameObject CopyTree (GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject (original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.active = original.active;
			map [original] = go;
			map [original.transform] = go.transform;
			if (parent != null) {
				go.transform.parentTransform = parent;
				parent.children.Add (go.transform);
			}
			foreach (Component c in original.components)
				if (!(c is Transform)) {
					Component copy = (Component)Activator.CreateInstance (c.GetType (), true);
					copy.gameObject = go;
					go.components.Add (copy);
					map [c] = copy;
				}
			foreach (Transform child in original.transform.children)
				CopyTree (child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType (); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (AllInstance | BindingFlags.DeclaredOnly))
					if (Serialized (f))
						f.SetValue (to, CopyValue (f.GetValue (from), map));
		}

		// Unity serializes public or [SerializeField] fields of the types it can store.
		static bool Serialized (FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined (typeof(SerializeField), false)) && Storable (f.FieldType);
		}

		static bool Storable (Type t)
		{
			if (t.IsArray)
				return Storable (t.GetElementType ());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition () == typeof(List<>) && Storable (t.GetGenericArguments () [0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom (t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom (t));
		}

		static object CopyValue (object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value == null || value is string || value.GetType ().IsValueType)
				return value;
			if (value is Object)
				return map.TryGetValue (value, out mapped) ? mapped : value;
			if (value is Array) {
				Array source = (Array)value;
				Array array = Array.CreateInstance (source.GetType ().GetElementType (), source.Length);
				for (int i = 0; i < source.Length; i++)
					array.SetValue (CopyValue (source.GetValue (i), map), i);
				return array;
			}
			object copy = Activator.CreateInstance (value.GetType (), true);
			if (value is IList)
				foreach (object item in (IList)value)
					((IList)copy).Add (CopyValue (item, map));
			else
				CopyFields (value, copy, map);
			return copy;
		}
	}
}
