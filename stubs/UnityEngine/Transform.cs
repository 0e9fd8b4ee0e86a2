// Stand-in for the Unity engine, not Unity itself: the transform hierarchy, world pose through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[SerializeField]
		Vector3 m_LocalPosition;
		[SerializeField]
		Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField]
		Vector3 m_LocalScale = Vector3.one;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		internal Transform ()
		{
		}

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler (value); } }

		public Vector3 position {
			get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint (m_LocalPosition); }
			set { m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }

		public Vector3 lossyScale {
			get { return parentTransform == null ? m_LocalScale : Vector3.Scale (parentTransform.lossyScale, m_LocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Setting the parent keeps the world pose.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentTransform != null)
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null)
					value.children.Add (this);
				position = p;
				rotation = r;
				localScale = value == null ? s : Vector3.Scale (s, Reciprocal (value.lossyScale));
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) { return children [index]; }

		public int GetSiblingIndex () { return parentTransform == null ? 0 : parentTransform.children.IndexOf (this); }

		/// <summary>
		/// Only a direct child with exactly this name matches; Unity also accepts a slash-separated
		/// path to deeper descendants.
		/// </summary>
		public Transform Find (string name) { return children.Find (c => c.name == name); }

		public Transform FindChild (string name) { return Find (name); }

		public Vector3 TransformPoint (Vector3 point)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale (m_LocalScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint (p);
		}

		public Vector3 InverseTransformPoint (Vector3 point)
		{
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint (point);
			return Vector3.Scale (Reciprocal (m_LocalScale), Quaternion.Inverse (m_LocalRotation) * (p - m_LocalPosition));
		}

		static Vector3 Reciprocal (Vector3 v) { return new Vector3 (1 / v.x, 1 / v.y, 1 / v.z); }

		public void LookAt (Transform target)
		{
			Vector3 direction = target.position - position;
			if (direction.sqrMagnitude > 0)
				rotation = Quaternion.LookRotation (direction, Vector3.up);
		}
	}

	// A UI object's transform. Its rectangle is kept as plain state: no layout runs here.
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		/// <summary>
		/// These are independent fields here; in Unity, setting offsetMin or offsetMax also moves
		/// anchoredPosition and sizeDelta.
		/// </summary>
		public Vector2 anchoredPosition, offsetMin, offsetMax, sizeDelta;
		public Vector2 anchorMin = new Vector2 (0.5f, 0.5f), anchorMax = new Vector2 (0.5f, 0.5f), pivot = new Vector2 (0.5f, 0.5f);

		public Rect rect { get { return new Rect (-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		public void SetSizeWithCurrentAnchors (Axis axis, float size)
		{
			// The size is written straight into sizeDelta; Unity gives the same result only when
			// the anchors on this axis coincide, and otherwise it subtracts the span the anchors
			// stretch over.
			if (axis == Axis.Horizontal)
				sizeDelta.x = size;
			else
				sizeDelta.y = size;
		}
	}
}
