// Plain stand-in for the maker's ads, billing and sharing SDK (Zallalin), not rebuilt. Billing answers unpaid:
// BillItem grants nothing unless a test's own call has set paysForTest. Sharing and more-games only log what they would open.
using UnityEngine;

public class ZallalinComponent : MonoBehaviour
{
	// Called by billing once the item is paid.
	public virtual void BuySucceeded ()
	{
	}
}

public class ZallalinSDK
{
	static readonly ZallalinSDK instance = new ZallalinSDK ();

	// Only a test sets this: there is no store here to pay.
	public bool paysForTest;

	public static ZallalinSDK Instance ()
	{
		return instance;
	}

	public void BillItem (ZallalinComponent buyer, string goodId)
	{
		Debug.Log ("Billing: " + goodId + (paysForTest ? " paid (test)" : " not paid"));
		if (paysForTest)
			buyer.BuySucceeded ();
	}
}

public class ZallalinSDKManager
{
	static readonly ZallalinSDKManager instance = new ZallalinSDKManager ();

	public bool hasBuyRemoveAds;

	public static ZallalinSDKManager GetInstance ()
	{
		return instance;
	}

	public void SetHasBuyRemoveAds ()
	{
		hasBuyRemoveAds = true;
	}

	public static void ShareFaceBook ()
	{
		Debug.Log ("Share: would open Facebook's share page");
	}

	public static void ShareTwitter ()
	{
		Debug.Log ("Share: would open Twitter's share page");
	}

	public static void MoreGames ()
	{
		Debug.Log ("More games: would open the maker's games page");
	}

	public static void OnRemoveAds ()
	{
		Debug.Log ("Remove ads: billing not paid");
	}
}
