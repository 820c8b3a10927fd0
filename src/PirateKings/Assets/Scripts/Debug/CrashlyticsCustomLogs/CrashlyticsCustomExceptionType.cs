/*
 * Categories for custom exception reports. The values are implicit, so inserting a member in the
 * middle shifts the number of every later member, including the billing verification entries at
 * the end.
 */
namespace PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs
{
	public enum CrashlyticsCustomExceptionType
	{
		Facebook,
		Marketing,
		TournamentPopup,
		TournamentCounterBar,
		TournamentService,
		TutorialEnd,
		ConnectionFailure,
		AppsFlyerFailure,

		BillingVerificationFailedResponseCodeNotValid,
		BillingVerificationErrorNoInfraTransactionId,
		BillingError,

		ChallengeService,
		ChallengeCounterBar,

		MiniGamePickUntilFail,
		MiniGameAfterPurchase3Chests,

		BillingVerificationErrorResponseNull,
		BillingVerificationErrorPremiumItemNotFound,
		BillingVerificationFailedResponseNotValid,
		BillingVerificationErrorTimeOut
	}
}
