/*
 * Represents one buyable store entry: OnBuyItem logs an analytics event and asks the SDK to bill
 * goodId, passing itself, and BuySucceeded, an override of the base class, grants the reward for
 * itemType.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StoreItem : ZallalinComponent
{
	public StoreItemType itemType;
	public Image item;
	public Text coinCountText;
	public Text priceText;
	public ImageNumberFont priceImageNumberText;
	public string goodId;
	public Image hot;
	public int targetNumber;
	public Action paySuccessCallBack;
	
	public void OnBuyItem ()
	{
		Debug.Log ("ON Buy Click :  " + goodId);
		
		GoogleAnalyticsV4.instance.LogEvent ("OnBuyItem", Application.loadedLevelName
			+ " -> " + 	goodId, itemType.ToString () + " -> " + targetNumber.ToString (), 0);

		ZallalinSDK.Instance ().BillItem (this,goodId);
	}
	


	public override void BuySucceeded ()
	{
		Debug.Log ("BuySucceeded " + goodId);
		// CoinAndRemoveAds both records the ad removal here and grants coins below; SpecialOffer
		// does both as well and then destroys this entry.
		if (itemType == StoreItemType.CoinAndRemoveAds) {
			ZallalinSDKManager.GetInstance ().SetHasBuyRemoveAds ();
		}

		if (itemType == StoreItemType.CoinAndLittleGun || itemType == StoreItemType.CoinAndRemoveAds) {
			Main.GetSingle ().GainCoin (targetNumber, true);
		} 
		
		if (itemType == StoreItemType.UnlockCar) {
			
			GarageControl gc = FindObjectOfType<GarageControl> ();
			
			if (gc != null) {
				// targetNumber is passed to the garage unchanged for the unlock.
				gc.UnlockCurrentBoatSuccessed (targetNumber, true);
			} else {
				Debug.Log ("Error Store Item in" + Application.loadedLevelName
					+ " Name " + gameObject.name
				);
			}
		}
		
		if (itemType ==StoreItemType.SpecialOffer) {
			Main.GetSingle ().GainCoin (targetNumber, true);
			ZallalinSDKManager.GetInstance ().SetHasBuyRemoveAds ();
			Destroy (gameObject);
		}
		
		

	}
}
