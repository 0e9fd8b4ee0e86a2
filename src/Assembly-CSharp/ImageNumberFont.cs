using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Shows a text with number sprites: each sprite is named by the character it draws ("0".."9", ".", "$").
public class ImageNumberFont : MonoBehaviour
{
	public List<Sprite> fontSprites = new List<Sprite> ();
	public List<Image> charImages = new List<Image> ();
	public string text;

	public void SetText (string newText)
	{
		text = newText;
		int used = 0;
		for (int i = 0; i < newText.Length && used < charImages.Count; i++) {
			Sprite sprite = fontSprites.Find (s => s.name == newText [i].ToString ());
			if (sprite != null) {
				charImages [used].sprite = sprite;
				charImages [used].gameObject.SetActive (true);
				used++;
			}
		}
		for (; used < charImages.Count; used++) {
			charImages [used].gameObject.SetActive (false);
		}
	}
}
