/*
 * Holds each boat's unlock cost, name and unlock flag as a lazily created singleton that survives
 * scene loads, and saves the flags to PlayerPrefs. It reports which locked boat the player can
 * afford. It also counts deaths per level of Main's nowlevel, and every deathCountEvery deaths
 * reports whether a locked boat remains.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoatUnlockPrices : MonoBehaviour {

	public List<int> boatUnlockCoins = new List<int>();

	public List<float> priceUnlock = new List<float>();

	public List<string> priceGoodId = new List<string>();

	public List<bool> boatUnlockFlag = new List<bool>();

	public List<string> boatNames = new List<string> ();

	public int deathCountEvery = 5;

	public Dictionary<int , int> deathLevelCount = new Dictionary<int , int>();

	private static BoatUnlockPrices _Instance = null;

	public static BoatUnlockPrices GetInstance ()
	{
		if (_Instance == null)
		{
			// Needs a prefab named BoatUnlockPrices in a Resources folder; Reset gives the object
			// that name.
			_Instance = ((GameObject) GameObject.Instantiate(Resources.Load(typeof(BoatUnlockPrices).ToString())))
			.GetComponent<BoatUnlockPrices>();
		
			_Instance.LoadBoatData();

			GameObject.DontDestroyOnLoad(_Instance.gameObject);
		}

		return _Instance;

	}

	public void Reset()
	{
		name = typeof(BoatUnlockPrices).ToString() ; 
	}

	void Start () {

	}

	void Update () {

	}

	public void UnlockBoat(int targetBoatIndex)
	{
		this.boatUnlockFlag[targetBoatIndex] = true;
		SaveBoatData();
	}

	[ContextMenu("LoadBoatData")]
	public void LoadBoatData()
	{
		for (int i = 0; i < this.boatUnlockFlag.Count; i++) 
		{
			// Loading only adds unlocks; a flag set true in the inspector is never cleared.
			boatUnlockFlag[i] = boatUnlockFlag[i] ? true : ( PlayerPrefs.GetInt(i.ToString() + "boatUnlockFlag" , 0 ) > 0 ? true : false );
		}
	}

	[ContextMenu("SaveBoatData")]
	public void SaveBoatData()
	{
		for (int i = 0; i < this.boatUnlockFlag.Count; i++) 
		{
			PlayerPrefs.SetInt(
				i.ToString() + "boatUnlockFlag" ,
				boatUnlockFlag[i] ? 1 : 0 
				);
		}
	}

	public int HasEnouthCashToBuyNewBoat(int currentCashCount)
	{
		Debug.Log("Current Cash " + currentCashCount + " -> HasEnouthCashToBuyNewBoat" );
		int result = -1;

		// Returns the first locked boat in list order whose cost fits the cash, or -1. For flags
		// [true,false,false], costs [0,500,300] and cash 400, it returns 2.
		for (int i = 0; i < this.boatUnlockFlag.Count; i++) 
		{
			if (boatUnlockFlag[i] == false
			&& this.boatUnlockCoins[i] <= currentCashCount)
			{
				result = i;
				break;
			}
		}

		return result;
	}

	public int NeedToBuyNewBoat()
	{
		// int.MaxValue makes every cost affordable, so this returns the first locked boat at all,
		// or -1.
		return this.HasEnouthCashToBuyNewBoat(int.MaxValue);
	}

	// Update the deathLevelCount data by Main.nowLevel 
	// return  if need to BuyNewBoat , 
	[ContextMenu("")]
	public bool RecordDeath()
	{ 
		bool result = false;

		// The first death on a level only stores 1. With deathCountEvery 5, the 5th, 10th and
		// later multiples check whether any boat is still locked.
		if (this.deathLevelCount.ContainsKey(Main.GetSingle().nowlevel))
		{
			deathLevelCount[Main.GetSingle().nowlevel] ++;
		
			if (deathLevelCount[Main.GetSingle().nowlevel] % deathCountEvery == 0)
			{
				result = NeedToBuyNewBoat() != -1;
			}
		}
		else
		{
			deathLevelCount.Add(Main.GetSingle().nowlevel , 1);
		}
		
		Debug.Log("RecordDeath : Result " + (result) + " New Level :"
			+ Main.GetSingle().nowlevel 
			+ " -> Now Death Count : " 
			+ deathLevelCount[Main.GetSingle().nowlevel]
			);
		return result;
	}

	public string GetBoatName(int boatIndex)
	{
		if (boatIndex < 0 || boatIndex >= this.boatNames.Count )
		{
			return string.Empty;
		}
		else
		{
			return boatNames[boatIndex];
		}
	}

	public int checkLastUnlockCar(int oldIndex)
	{
		// Returns oldIndex unless a locked boat lies below it; then it returns the index just
		// before the first such boat. Flags [true,true,false,true] with oldIndex 3 give 1.
		for (int i = 0; i < this.boatUnlockFlag.Count && i <= oldIndex; i++) 
		{
			if (boatUnlockFlag[i] == false
			&& oldIndex > i)
			{
				oldIndex = i - 1;
				break;
			}
		}
		return oldIndex;
	}
}
