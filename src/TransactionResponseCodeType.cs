/// <summary>
/// The server's verdict on an in-app purchase transaction (InAppPurchaseResponse, CancelTransactionResponse).
/// </summary>
/// <remarks>
/// None (0) is what a response holds when no code was read (e.g. a connection failure), so it is never OK.
/// </remarks>
public enum TransactionResponseCodeType
{
    None = 0,
    OK = 1,
    Error,
    TransactionIsNotValid,
    UnknownTransaction,
    ReceiptAlreadyUsed
}
