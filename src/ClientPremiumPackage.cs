using System.Collections.Generic;

/// <summary>
/// A package of premium items the server sells in one store (cash, spins, out of cash...), from the login response.
/// </summary>
public class ClientPremiumPackage
{
    public string ID;
    public List<PremiumItem> Items;
}
