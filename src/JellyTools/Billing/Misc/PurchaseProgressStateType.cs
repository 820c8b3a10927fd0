namespace JellyTools.Billing.Misc
{
    /// <summary>
    ///     The steps a purchase goes through: started in the store, paid (successful), canceled or failed,
    ///     then verified (or not) and consumed.
    /// </summary>
    public enum PurchaseProgressStateType
    {
        PurchaseStart,
        PurchaseSuccessful,
        PurchaseCanceled,
        PurchaseError,
        VerificationSuccess,
        VerificationFailed,
        VerificationError,
        PurchaseConsumeSuccess,
        PurchaseConsumeError
    }
}
