// Stand-in for the Unity engine, not Unity itself: objects, components and the messages Unity sends them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_Name = string.Empty;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		// A destroyed object equals null and converts to false, as in Unity.
		static bool Alive (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) { return Alive (a) ? ReferenceEquals (a, b) : !Alive (b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return Alive (o); }
		public override bool Equals (object other) { return ReferenceEquals (this, other); }
		public override int GetHashCode () { return base.GetHashCode (); }

		public static Object Instantiate (Object original)
		{
			// Unity also accepts a component and returns that component on a clone of its object;
			// this stub casts the argument to GameObject, so any other argument throws
			// InvalidCastException.
			return EngineHost.Instantiate ((GameObject)original, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return EngineHost.Instantiate ((GameObject)original, t => {
				t.position = position;
				t.rotation = rotation;
			});
		}

		public static void Destroy (Object obj)
		{
			// The object is removed at once here, and no OnDestroy message is sent; Unity delays
			// destruction until the end of the current frame and calls OnDestroy.
			if (obj is GameObject)
				EngineHost.DestroyObject ((GameObject)obj);
			else if (obj is Component && obj)
				EngineHost.DestroyComponent ((Component)obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : (GameObject)target;
			go.keep = true;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return FindObjectsOfType<T> ().FirstOrDefault ();
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return EngineHost.objects.Where (g => g.live && g.activeInHierarchy)
				.SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool isPrefab, keep, active = true;

		public Transform transform { get; private set; }

		public GameObject (string name, params Type[] components) : this (name, false, components)
		{
		}

		internal GameObject (string name, bool isPrefab, Type[] components)
		{
			this.name = name;
			this.isPrefab = isPrefab;
			transform = Array.IndexOf (components, typeof(RectTransform)) >= 0 ? new RectTransform () : new Transform ();
			transform.gameObject = this;
			this.components.Add (transform);
			EngineHost.objects.Add (this);
			foreach (Type type in components)
				if (type != typeof(RectTransform))
					AddComponent (type);
		}

		// Live: in the scene, not destroyed and not part of a prefab.
		internal bool live {
			get {
				Transform root = transform;
				while (root.parentTransform != null)
					root = root.parentTransform;
				return !destroyed && !root.gameObject.isPrefab;
			}
		}

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return active && (transform.parentTransform == null || transform.parentTransform.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (active == value)
				return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy && live)
				EngineHost.Activate (this, value);
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (c is MonoBehaviour && live && activeInHierarchy)
				EngineHost.Wake ((MonoBehaviour)c);
			return c;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T[] GetComponents<T> ()
		{
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponentInChildren<T> (bool includeInactive = false)
		{
			return GetComponentsInChildren<T> (includeInactive).FirstOrDefault ();
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false)
		{
			List<T> list = new List<T> ();
			Collect (this, includeInactive, list);
			return list.ToArray ();
		}

		static void Collect<T> (GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			list.AddRange (go.components.OfType<T> ());
			for (int i = 0; i < go.transform.childCount; i++)
				Collect (go.transform.GetChild (i).gameObject, includeInactive, list);
		}

		public void SendMessage (string methodName, object value = null)
		{
			// A method name that no component has is silently ignored here, unlike Unity, whose
			// default options log an error when no receiver is found.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ())
				EngineHost.Send (b, methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }

		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentsInChildren<T> (includeInactive); }

		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage (methodName, value); }
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.live && gameObject.activeInHierarchy)
					EngineHost.Send (b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Calls the method after time seconds of scaled game time.
		public void Invoke (string methodName, float time)
		{
			EngineHost.invokes.Add (Tuple.Create (this, methodName, Time.time + time));
		}
	}
}
