/// <summary>
/// The kinds of special offer; each name, joined with SpecialOffer's type name, forms a
/// saved-preference key.
/// </summary>
public enum SpecialOfferType
{
	CoinAndRemoveAds
}
