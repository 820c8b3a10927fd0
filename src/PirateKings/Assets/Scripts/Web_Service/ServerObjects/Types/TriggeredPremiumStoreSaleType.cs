namespace PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types
{
	/// <summary>
	/// None is zero, so an unset sale type means no triggered sale.
	/// </summary>
	public enum TriggeredPremiumStoreSaleType
	{
		None,
		Upsale,
		OutOfStore,
		OutOfNativeStore
	}
}
