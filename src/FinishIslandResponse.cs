/*
 * Response with shop prices, the previous island's economy, bet wheel data and a repair price
 * modifier.
 */
using Assets.Scripts.Web_Service;
using Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Web_Service.ServerObjects.Wheel;

public class FinishIslandResponse : BaseServerResponse
{
	public IslandShopPrices              NewIslandShopPrice;
    public CompletedIslandEconomy        PreviousCompletedIslandEconomy;
    public BetWheelsData                 BetWheelsData;
    public float                         RepairItemPriceModifier;

    /// <summary>
    /// An OK ErrorCode with null BetWheelsData still counts as invalid.
    /// </summary>
    public override bool IsValid
    {
        get { return base.IsValid && BetWheelsData != null; }
    }
}
