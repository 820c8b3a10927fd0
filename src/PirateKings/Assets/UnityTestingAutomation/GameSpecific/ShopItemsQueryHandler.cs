/*
 * Custom query named ShopItems. For each IslandShopItem found in the scene, it returns a result
 * whose data holds the item type, the price and special-text labels, the private _currentState
 * field read by reflection, and whether the VMarker child is active.
 */
using System.Collections.Generic;
using System.Reflection;
using JaldeLia.TestingAutomation.Queries.Extended;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.GUI.IslandShop;
using UnityEngine;

namespace PirateKings.Assets.UnityTestingAutomation.GameSpecific
{
    public class ShopItemsQueryHandler : ExtendedQueryHandler
    {
        private const BindingFlags BINDING_FLAGS
            = BindingFlags.Instance
              | BindingFlags.Static
              | BindingFlags.NonPublic
              | BindingFlags.Public;

        public override string Name
        {
            get { return "ShopItems"; }
        }

        public ShopItemsQueryHandler() { }

        public override ExtendedQueryResult[] GetResults()
        {
            // FindObjectsOfType returns only active items.
            var shopItems = Object.FindObjectsOfType<IslandShopItem>();
            var results = shopItems == null
                ? new ExtendedQueryResult[0]
                : GetShopItemsExtraData(shopItems);
            return results;
        }

        private ExtendedQueryResult[] GetShopItemsExtraData(IslandShopItem[] shopItems)
        {
            var results = new List<ExtendedQueryResult>();
            foreach (var shopItem in shopItems)
            {
                var extraData = new Dictionary<string, string>();

                extraData["ItemType"] = shopItem.IslandItemType.ToString();
                // Transform.Find with a plain name searches only direct children. Price and
                // Special Text must therefore be direct children carrying exSpriteFont.
                extraData["price"] = shopItem.transform.Find("Price").gameObject.GetComponent<exSpriteFont>().text;
                extraData["SpecialText"] = shopItem.transform.Find("Special Text").gameObject.GetComponent<exSpriteFont>().text;

                extraData["ItemState"] = GetItemStateFieldValue(shopItem);
                
                // Reports "active" or "not active" from the child's own activeSelf flag, ignoring
                // its parents.
                extraData["VMarker"] = shopItem.transform.Find("VMarker").gameObject.activeSelf ? "active" : "not active";
                
                results.Add(new ExtendedQueryResult(shopItem.gameObject, extraData));
            }

            return results.ToArray();
        }

        private string GetItemStateFieldValue(IslandShopItem shopItem)
        {
            // Reads the field by name through reflection, whether public or not. If no such field
            // exists, the ?. chain yields null and ItemState is stored as null.
            var fieldInfo = typeof(IslandShopItem).GetField("_currentState", BINDING_FLAGS);
            var fieldValue = fieldInfo?.GetValue(shopItem).ToString();
            return fieldValue;
        }
    }
}
