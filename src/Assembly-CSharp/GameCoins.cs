/*
 * Holds a menu's add-coin button; ShowAllAddCoinButton reactivates the button of every GameCoins
 * in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCoins : MonoBehaviour
{
	public Button addCoinButton;

	public static void ShowAllAddCoinButton ()
	{
		GameCoins[] coins = FindObjectsOfType<GameCoins> ();
		for (int i = 0; i < coins.Length; i++) {
			coins [i].addCoinButton.gameObject.SetActive (true);
		}
	}
}
