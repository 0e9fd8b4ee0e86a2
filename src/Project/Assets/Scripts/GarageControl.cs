using UnityEngine;

public class GarageControl : MonoBehaviour
{
	// Unlocks the boat once it is paid for; selectBoat makes it the boat the player races with.
	public void UnlockCurrentBoatSuccessed (int boatIndex, bool selectBoat)
	{
		BoatUnlockPrices.GetInstance ().UnlockBoat (boatIndex);
		if (selectBoat)
			Main.GetSingle ().nowBoatIndex = boatIndex;
	}
}
