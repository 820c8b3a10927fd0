/*
 * Keeps the island shop's item buttons in step with the player's island and runs one build or
 * repair purchase at a time. Each server response that carries an island refreshes the items while
 * the shop is active. A purchase sends BuildItem with a locally computed price. Its response
 * updates cash and the island; once every island item is at the top level and undamaged, it
 * dispatches CompleteIslandSignal filled with this scene's references. Opening first transitions
 * to the player's island view, and the open flag changes only after the slide time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Web_Service.ServerObjects;
using JellyTools;
using PirateKings.Assets.Scripts.Framework.Services.Billing;
using PirateKings.Assets.Scripts.Framework.Signals.Gameplay.Islands;
using UnityEngine;

namespace PirateKings.Assets.Scripts.GUI.IslandShop
{
    /// <summary>
    /// The island shop: a bar that slides up over the player's island with one shop item for each island item type,
    /// set from the player's island (each item's next level, or a repair when damaged). An item bought is built (or
    /// repaired) by the server for its price; the last one completes the island and the player sails to the next.
    /// </summary>
    public class IslandShop : MonoBehaviour
    {
        public GameObject TopBar;
        [SerializeField] private IslandShopItem[] _items;
        [SerializeField] private GameObject _shopRoot;
        [SerializeField] private float _slideTime = 0.3f;

        // the scene objects the island completion uses (CompleteIslandSignal)
        [SerializeField] private NextIslandMapPopup _nextIslandPopupPrefab;
        [SerializeField] private Transform _nextIslandPopupContainer;
        [SerializeField] private TopRightMenuSlider _topRightMenuSlider;
        [SerializeField] private NavButton _slotNavButton;
        [SerializeField] private NavButton _mapNavButton;

        private PlayerIsland _island;
        private bool _isBuying;

        public bool IsOpen { get; private set; }

        // the shop follows the server's image of the island (a purchase, an attack in the news, the next island)
        private void Start()
        {
            JellyServiceLocator.CkmClient.OnServerResponse += OnServerResponse;
        }

        private void OnDestroy()
        {
            JellyServiceLocator.CkmClient.OnServerResponse -= OnServerResponse;
        }

        private void OnServerResponse(BaseServerResponse response)
        {
            // StartCoroutine cannot run on an inactive object, so responses that arrive while the
            // shop is disabled are skipped, and the items keep the island last applied.
            if (response.Island != null && isActiveAndEnabled)
            {
                StartCoroutine(UpdateShop(response.Island));
            }
        }

        public IEnumerator UpdateShop(PlayerIsland island)
        {
            _island = island;
            if (_items != null && island != null)
            {
                foreach (IslandShopItem item in _items)
                {
                    if (item != null)
                    {
                        // Each item reads its own slot of the island, indexed by its type; _island
                        // is stored even when there are no items, because GetPrice reads it.
                        item.SetItem(island[item.IslandItemType]);
                    }
                }
            }

            yield return null;
        }

        public IslandShopItem ReturnItem(IslandItemType itemType, int index)
        {
            var matches = new List<IslandShopItem>();
            if (_items != null)
            {
                foreach (IslandShopItem item in _items)
                {
                    if (item != null && item.IslandItemType == itemType)
                    {
                        matches.Add(item);
                    }
                }
            }

            // index counts only items of the requested type, in array order: with items [A, B, A]
            // and type A, index 1 returns the third item; an index past the matches gives null.
            return index < matches.Count ? matches[index] : null;
        }

        public int GetItemBalance()
        {
            return _island != null ? _island.GetItemBalance() : 0;
        }

        // Button handler: the shop's top bar opens the shop on the player's island, or closes it
        public void ToggleShop()
        {
            if (IsOpen)
            {
                WaitSlideClose();
                return;
            }
            // SlideOpen is handed to the transition as its callback rather than called here, so
            // the shop slides open as part of moving to the player's island view.
            StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.MyIslandView, TransitionManager.TransitionTrigger.None, SlideOpen));
        }

        /// <summary>
        /// Buys the item's next level, or its repair when damaged: the cash is checked by the server.
        /// </summary>
        public void BuyItem(IslandShopItem item)
        {
            // One request at a time: _isBuying stays set until OnBuyResponse runs. Items with no
            // island item, or already at the top level (Owned), have nothing to buy.
            if (_isBuying || item.Item == null || item.CurrentState == IslandShopItemState.Owned)
            {
                return;
            }

            _isBuying = true;
            bool repair = item.CurrentState == IslandShopItemState.Damaged;
            long price = GetPrice(item.IslandItemType, repair);
            JellyServiceLocator.CkmClient.BuildItem(item.IslandItemType, repair, response => OnBuyResponse(item.IslandItemType, price, response));
        }

        private long GetPrice(IslandItemType type, bool repair)
        {
            IslandShopPrices prices = IslandManager.Instance.ShopPrices;
            int level = _island[type].Level;
            // Building costs base × step^level; a repair costs base × step^(level - 1) times the
            // repair modifier. With base 1000, step 2 and level 3, building costs 8000 and a
            // repair costs 4000 × modifier; the cast to long truncates.
            double price = prices.BasePrices[(int)type] * Math.Pow(prices.PriceSteps[(int)type], repair ? level - 1 : level);
            return (long)(repair ? price * LoginResponseContainer.LoginResponse.RepairItemPriceModifier : price);
        }

        private void OnBuyResponse(IslandItemType type, long price, BuildResponse response)
        {
            // Cleared first, so any response, failed or not, allows the next purchase.
            _isBuying = false;
            long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
            // price - cash is the shortfall passed to the out-of-cash check: a price of 8000 with
            // 5000 cash passes 3000. A false result leaves cash and the island untouched here.
            if (!OutOfCashPurchaseResponseUtil.CheckPurchaseResponse(response, price - cash, PopupTrigger.IslandStore))
            {
                Debugger.Log("IslandShop: " + type + " not bought: " + response.ErrorCode);
                return;
            }

            Debugger.Log("IslandShop: " + type + " built to level " + response.Island[type].Level + " for " + response.CashSpent);
            GUIManager.Instance.UpdateCash(response.PlayerState.Cash, true, true);
            StartCoroutine(IslandManager.Instance.UpdatePlayerIsland(response.Island, null));

            // The island counts as complete only when every item is at MaxItemLevel and undamaged;
            // the first item short of that returns before the completion signal.
            foreach (IslandItem islandItem in response.Island)
            {
                if (islandItem.Level < IslandShopItem.MaxItemLevel || islandItem.IsDamaged)
                {
                    return;
                }
            }

            var completeIsland = JellyServiceLocator.GetGameplaySignal<CompleteIslandSignal>();
            completeIsland.NextIslandPopupPrefab = _nextIslandPopupPrefab;
            completeIsland.NextIslandPopupContainer = _nextIslandPopupContainer;
            completeIsland.TopRightMenuSlider = _topRightMenuSlider;
            completeIsland.SlotNavButton = _slotNavButton;
            completeIsland.MapNavButton = _mapNavButton;
            completeIsland.Dispatch();
        }

        public void SlideOpen()
        {
            StartCoroutine(SetIslandShopVisibility(true));
        }

        public void WaitSlideClose()
        {
            StartCoroutine(SetIslandShopVisibility(false));
        }

        public IEnumerator SetIslandShopVisibility(bool isVisible)
        {
            // The root is activated before the wait so the slide-in can be seen, and on close it
            // is deactivated only after the wait; IsOpen changes at the end in both directions.
            if (_shopRoot != null && isVisible)
            {
                _shopRoot.SetActive(true);
            }

            yield return new WaitForSeconds(_slideTime);

            IsOpen = isVisible;
            if (_shopRoot != null && !isVisible)
            {
                _shopRoot.SetActive(false);
            }
        }
    }
}
