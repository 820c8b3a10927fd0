/*
 * Declares the shop's contract: Initialize and BuyProduct are asynchronous and answer through
 * promises, the latter with a BuyProductResultType. Lookups go from internal id to premium item,
 * external id or upsale id, and from external id to store product, formatted price and currency
 * code. Transaction ids are kept in two lookups saved by separate calls, one from transaction id
 * to internal id and one back.
 */
using System.Collections.Generic;
using PirateKings.Assets.Scripts.Framework.DataTypes.Billing;

namespace PirateKings.Framework.Services.Billing
{
	/// <summary>
	/// The game's shop: premium items (internal ids) sold as store products (external ids), purchases and
	/// the transaction ids kept for their verification.
	/// </summary>
	public interface IPirateKingsShop
	{
		bool IsInitialized { get; }

		IList<string> ProductIds { get; }

		int ApprovedNativePackagesAmount { get; }

		RSG.IPromise Initialize();

		RSG.IPromise<BuyProductResultType> BuyProduct(BuyProductRequest buyProductRequest);

		PremiumItem GetPremiumItemByInternalId(string internalId);

		ShopProduct GetShopProductByExternalId(string externalId);

		string GetExternalIdByInternalId(string internalId);

		string GetFormattedPriceByExternalId(string externalId);

		string GetCurrencyCodeByExternalId(string externalId);

		bool DoesShopProductExistByExternalId(string externalId);

		void SaveInternalIdByTransactionId(string transactionId, string internalId);

		void SaveTransactionIdByInternalId(string internalId, string transactionId);

		string GetInternalIdByTransactionId(string transactionId);

		string GetTransactionIdByInternalId(string internalId);

		List<string> GetMgapShopItems();

		bool HasMgapShopItems();

		void UpdateUpsaleByInternalId(string internalId, string upsaleId);

		string TryGetUpsaleIdByInternalId(string internalId);
	}
}
