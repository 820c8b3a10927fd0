using PirateKings.Assets.Scripts.Framework.DataTypes.MiniGames;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects.Types;

/// <summary>
/// An item of a premium package sent by the server: internal id (ID), app-store id (ExternalId),
/// what it gives, its price tier and sale details.
/// </summary>
public class PremiumItem
{
    public string ID;
    public string ExternalId;
    public InAppType Type;
    public long Amount;
    public float PriceTier;
    public float OldItemPrice;
    public int ItemDiscountAmount;
    public int ItemAmountFree;
    public MgapType MgapType;
    public TriggeredPremiumStoreSaleType SaleType;
}
