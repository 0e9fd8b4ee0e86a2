/*
 * Scrolls an arrow material's texture upward over time. The static list lets only the first
 * component that registers a given material animate it, so arrows sharing one material scroll once
 * per frame rather than once per arrow.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowControl : MonoBehaviour
{
	public static List<Material> arrowMaterialList = new List<Material>();

	public Material arrow;
	public float offsetSpeed;

	Vector2 saveOffset = Vector2.zero;
	public Vector2 materialOffset;
	bool moveMaterial;

	void Awake()
	{
		if (!arrowMaterialList.Contains(arrow))
		{
			moveMaterial = true;
			arrowMaterialList.Add(arrow);
			saveOffset = arrow.mainTextureOffset;
			materialOffset = saveOffset;
			arrow.mainTextureOffset = materialOffset;
		}
	}

	void Update()
	{
		if (moveMaterial)
		{
			materialOffset.y += offsetSpeed * Time.deltaTime;

			// Wraps back to 0 after one full texture repeat, so the offset stays within 0 to 1.
			if (materialOffset.y >= 1f)
			{
				materialOffset.y = 0;
			}

			arrow.mainTextureOffset = materialOffset;
		}
	}

	void OnDisable()
	{
		if (moveMaterial)
		{
			if (arrowMaterialList.Contains(arrow))
			{
				arrowMaterialList.Remove(arrow);
			}
			arrow.mainTextureOffset = saveOffset;
		}
	}
}
