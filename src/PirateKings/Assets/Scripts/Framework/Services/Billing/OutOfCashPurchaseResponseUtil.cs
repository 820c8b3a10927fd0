/*
 * Decides after a purchase request whether the player can go on, and sends failures to popups.
 * CheckPurchaseResponse tests for a connection failure, then the not-enough-cash error, then
 * general validity, in that order. On not-enough-cash it refreshes the shown cash. If the response
 * news holds a steal item, it shows the theft popup. Otherwise it picks the smallest out-of-cash
 * premium item that covers the shortfall, stores that item in the two static properties and opens
 * the out-of-cash popup.
 */
using PirateKings;
using System.Collections.Generic;
using JellyTools.Extensions;

namespace PirateKings.Assets.Scripts.Framework.Services.Billing
{
    public static class OutOfCashPurchaseResponseUtil
    {
        /// <summary>
        /// Set only just before the out-of-cash popup opens, and it keeps its last value until the
        /// next such popup.
        /// </summary>
        public static PremiumItem OutOfCashProduct { get; private set; }

        public static long OutOfCashAmount { get; private set; }

        /// <summary>
        /// Checks purchase response errors and shows error popups if needed. Also checks for theft news and potential "out of cash" purchase opportunity. 
        /// </summary>
        /// <returns>True if the player is still in shape to purchase, false when showing popups to the player.</returns>
        public static bool CheckPurchaseResponse(BaseServerResponse response, long cashNeeded, PopupTrigger trigger)
        {
            // A null response is handled like a connection failure, so the later checks can read
            // response members.
            if (response == null || response.IsConnectionFailure)
            {
                JellyTools.JellyServiceLocator.StrangePopupManager.ShowTextMessage(PirateKingStrings.SimpleTextPopup.ConnectionFailure, false);
                return false;
            }

            // This is checked before IsValid, so this error reaches its popups whatever IsValid
            // reports.
            if (response.ErrorCode == ErrorCodeType.NotEnoughCash)
            {
                AudioManager.Instance.PlayFX(AudioManager.SoundFXType.NotEnoughCash);

                if (response.PlayerState != null)
                {
                    GUIManager.Instance.TopMenuCash.UpdateCash(response.PlayerState.Cash, false, false);
                }

                // A steal item in the news takes priority over offering a cash purchase.
                NewsItem theft = GetTheftNews(response);

                if (theft == null)
                {
                    ShowOutOfCashPopup(cashNeeded, trigger);
                }
                else
                {
                    ShowOutOfCashTheftPopup(theft);
                }
                return false;
            }

            if (!response.IsValid)
            {
                Debugger.Log("Purchase response failed; invalid server response.", Debugger.LogLevelType.Error);
                return false;
            }

            return true;
        }

        private static NewsItem GetTheftNews(BaseServerResponse response)
        {
            if (response == null || response.News == null) return null;

            foreach (NewsItem item in response.News)
            {
                if (item.Type == NewsType.Steal) return item;
            }

            return null;
        }

        private static void ShowOutOfCashTheftPopup(NewsItem theft)
        {
            GUIManager.Instance.ShowOutOfCashTheft(theft);
        }

        private static void ShowOutOfCashPopup(long missingCash, PopupTrigger trigger)
        {
            ClientPremiumPackage oocPackage = LoginResponseContainer.LoginResponse.OutOfCashPremiumPackage;

            if (oocPackage == null || oocPackage.Items.IsNullOrEmpty())
            {
                // no out of cash package set. show failure popup.
                ShowSimpleError();
                return;
            }

            // sort package items by amount asc
            oocPackage.Items.Sort(new PremuimItemComparer());

            // iterate through items and find the matching coin bundle item
            int amountCount = oocPackage.Items.Count;
            // This defaults to the largest item, so a shortfall above every amount still offers
            // the biggest one. For example, with amounts 1000, 5000 and 20000, a shortfall of
            // 30000 picks 20000 and a shortfall of 4000 picks 5000.
            PremiumItem oocProduct = oocPackage.Items[amountCount - 1];

            // After the ascending sort, the first item that covers the shortfall is the smallest
            // such item.
            foreach (PremiumItem item in oocPackage.Items)
            {
                if (IsMatchingPackageForMissingCashAmount(missingCash, item))
                {
                    oocProduct = item;
                    break;
                }
            }

            var pirateKingsShop = JellyTools.JellyServiceLocator.PirateKingsShop;
            var product = pirateKingsShop.GetShopProductByExternalId(oocProduct.ExternalId);

            // If the shop has no product for this external id, the static properties stay
            // unchanged.
            if (product != null)
            {
                OutOfCashAmount = oocProduct.Amount;
                OutOfCashProduct = oocProduct;
                GUIManager.Instance.ShowOutOfCash(trigger);
            }
            else // simple error since that looks better then an empty out of coin popup
            {
                ShowSimpleError();
            }
        }

        private static void ShowSimpleError()
        {
            JellyTools.JellyServiceLocator.CoroutineService.StartCoroutine(GUIManager.Instance.SimpleTextPopup.Show(SimpleTextPopup.MessageTextType.NotEnoughCashAndIAPNotWorking, false, 3));
        }

        private static bool IsMatchingPackageForMissingCashAmount(long missingCash, PremiumItem premiumItem)
        {
            // Equality counts as a match, so a shortfall of 5000 matches an item of amount 5000.
            return missingCash <= premiumItem.Amount;
        }

        private class PremuimItemComparer : IComparer<PremiumItem>
        {
            public int Compare(PremiumItem x, PremiumItem y)
            {
                // This never returns 0, so equal amounts are not treated as ties, and equal-amount
                // items can end up in any order.
                return (x.Amount < y.Amount) ? -1 : 1;
            }
        }
    }
}
