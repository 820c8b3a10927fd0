/*
 * Supplies the purchase verifier: the public method delegates to a private one that builds a new
 * BasePurchaseVerifier, so every call returns a separate instance.
 */
namespace PirateKings.Assets.Scripts.Framework.Services.Billing.PurchaseVerifier
{
	public static class PirateKingsPurchaseVerifierFactory
	{
		public static BasePurchaseVerifier CreatePirateKingsVerifier()
		{
			return CreateMobilePurchaseVerifier();
		}

		private static BasePurchaseVerifier CreateMobilePurchaseVerifier()
		{
			return new BasePurchaseVerifier();
		}
	}	
}
