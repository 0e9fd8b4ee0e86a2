// Stand-in for the Unity engine, not Unity itself: UI components as plain state (nothing is drawn or laid out).
// A UI object is made with a RectTransform: new GameObject(name, typeof(RectTransform), ...).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void RemoveAllListeners () { listeners.Clear (); }
		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.EventSystems;
	using UnityEngine.Events;

	public class Graphic : UIBehaviour
	{
		[SerializeField]
		Color m_Color = Color.white;

		public Color color { get { return m_Color; } set { m_Color = value; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;

		// Sprites here have no pixel size, so the native size leaves the rectangle as it is.
		public void SetNativeSize () { }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Button : UIBehaviour
	{
		public UnityEvent onClick = new UnityEvent ();
	}

	public class LayoutElement : UIBehaviour { }

	public class GridLayoutGroup : UIBehaviour { }
}
