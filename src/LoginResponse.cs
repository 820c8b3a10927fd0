using Assets.Scripts.Web_Service;
using Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Assets.Scripts.Web_Service.ServerObjects;
using PirateKings.Framework.DataTypes.Store;
using PirateKings.Web_Service.ServerObjects.Wheel;
using Web_Service.ServerObjects.DataObjects;

/// <summary>
/// The server's answer to a login: who the player is (keys, session), his state and island (base response),
/// the game's variables and dynamic parameters, the store packages on sale, and the data of the features
/// (bet wheels, completed islands, wooden chests, mini-games) the game scenes start from.
/// </summary>
public class LoginResponse : BaseServerResponse
{
	// identity and session
	public string								Key;
	public string								SessionToken;
	public long									JellyId;
	public SimplePlayer							PlayerMetaData;
	public bool									IsConnectedToFacebook;
	public bool									DidReceiveFBBonus;
	public bool									IsViral;
	public int									DaysSinceLastLoggedIn;
	public int									SessionNumber;
	public string								IP;
	public int									TestID;
	public int									ProfileID;
	public string								UserProfileNames;

	// game settings
	public ClientABVariables					Variables;
	public DynamicParameter[]					DynamicParameters;
	public int[]								WorldVersions;
	public IslandShopPrices						IslandShopPrice;
	public float								RepairItemPriceModifier;
	public BetWheelsData						BetWheelsData;

	// completed islands
	public CompletedIslandEconomy[]				CompletedIslandEconomies;
	public int									CompletedIslandsROIDays;
	public CompletedIslandData[]				CompletedIslandsData;
	public long									CurrentBucketCashAmount;

	// premium store
	public PremiumStoreSaleType					PremiumStoreSaleType;
	public bool									IsPremiumStoreTimerVisible;
	public int									RemainingSaleSecondsV34;
	public ClientPremiumPackage					CashStorePremiumPackage;
	public ClientPremiumPackage					SpinStorePremiumPackage;
	public ClientPremiumPackage					OutOfCashPremiumPackage;
	public ClientPremiumPackage					OutOfSpinsPremiumPackage;
	public ClientPremiumPackage					SlotTokensPremiumPackage;
	public ClientPremiumPackage					PowerupsPremiumPackage;
	public ClientPremiumPackage					CashUpsalePremiumPackage;
	public ClientPremiumPackage					SpinUpsalePremiumPackage;
	public SpecialOfferPremiumPackage			SpecialOfferPremiumPackage;
	public TriggeredSalePremiumItem				StoreNonPurchaseItem;
	public TriggeredSalePremiumItem				NativeNonPurchaseItem;
	public OutOfSpinsFunnelComponentDataResponse[]	OutOfSpinsFunnelData;
	public NavigationIconData					PromotionalIconData;

	// daily bonus slot and wooden chests
	public int									SlotSpinTokens;
	public bool									HasFreeSlotSpin;
	public int									FreeSlotSpinsCount;
	public int									RemainingWoodenChestBonuses;
	public int									RemainingOutOfSpinsWoodenChestBonuses;
	public int									RemainingSlotWoodenChestBonuses;

	// mini-games, and an attack or steal the wheel gave before the last disconnection
	public MiniGamePickUntilFailServerData		MgpufData;
	public PlayerMgapInfoBase					MgapInfo;
	public SpinWheelResponse					StoredAttackOrSteal;

	// the player's own friend code, which others type in to find him
	public string								ShareCode;


	/// <summary>
	/// The value of the server's dynamic parameter of that name, or defaultValue when the server didn't send it.
	/// </summary>
	public string GetDynamicParameterByName(string name, string defaultValue = null)
	{
		if (DynamicParameters == null)
		{
			return defaultValue;
		}

		foreach (var parameter in DynamicParameters)
		{
			if (parameter != null && parameter.Name == name)
			{
				return parameter.Value;
			}
		}
		return defaultValue;
	}
}
