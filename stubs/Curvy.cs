// Small replacement for Curvy's CurvySpline, written from the calls BuoyCornerControl makes: the spline's control
// points are the objects under it, read again in sibling order by RefreshImmediately. No curve is computed here.
using System.Collections.Generic;
using UnityEngine;

public class CurvySpline : MonoBehaviour
{
	public List<Transform> ControlPoints = new List<Transform> ();

	public int ControlPointCount { get { return ControlPoints.Count; } }

	public void RefreshImmediately ()
	{
		ControlPoints.Clear ();
		for (int i = 0; i < transform.childCount; i++)
			ControlPoints.Add (transform.GetChild (i));
	}
}
