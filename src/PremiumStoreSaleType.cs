/// <summary>
/// Which premium store pages are on sale (login response).
/// </summary>
public enum PremiumStoreSaleType
{
    None,
    Cash,
    Spins,
    CashSpins
}
