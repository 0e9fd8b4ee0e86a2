/// <summary>
/// Four store item kinds, numbered 0 to 3 in declared order.
/// </summary>
public enum StoreItemType
{
	CoinAndLittleGun,
	CoinAndRemoveAds,
	UnlockCar,
	SpecialOffer
}
