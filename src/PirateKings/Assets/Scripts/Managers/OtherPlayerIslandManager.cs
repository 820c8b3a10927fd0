using System.Collections;
using JellyTools;
using UnityEngine;

namespace PirateKings.Assets.Scripts.Managers
{
    /// <summary>
    /// The other player's island shown in the attack (and view) screen: who owns it, whether its items are loaded
    /// and the camera reached it, and switching to another target when the island changed since the spin.
    /// </summary>
    public class OtherPlayerIslandManager : MonoBehaviour
    {
        [SerializeField] private GameObject _viewStateObjects;
        [SerializeField] private GameObject _livesTitle;

        public SimplePlayer CurrentPlayer { get; set; }

        public PlayerIsland RandomIsland { get; set; }

        // The index of the current target in the revenge list (-1: not a revenge attack)
        public int RevengeIndex { get; set; }

        public bool DidReachIslandView { get; set; }

        public bool ViewIslandLoaded { get; set; }

        public IEnumerator ChangeIslandState(bool useViewState, bool updateLivesInIslandTitle)
        {
            if (_viewStateObjects != null)
            {
                _viewStateObjects.SetActive(useViewState);
            }

            if (_livesTitle != null)
            {
                _livesTitle.SetActive(updateLivesInIslandTitle);
            }

            yield return null;
        }

        // Called when the attacked island's items finished loading
        public void OnLoadedIslandItems()
        {
            ViewIslandLoaded = true;
        }

        public IEnumerator ChooseNewTargetCoroutine(SimplePlayer target, int revengeIndex, bool islandChanged, PlayerIsland newIsland)
        {
            CurrentPlayer = target;
            RevengeIndex = revengeIndex;
            ViewIslandLoaded = false;

            if (islandChanged && newIsland != null)
            {
                RandomIsland = newIsland;
                Island attackIsland = IslandManager.Instance.AttackIsland;
                yield return StartCoroutine(attackIsland.SetItems(newIsland, OnLoadedIslandItems));
            }
            else
            {
                ViewIslandLoaded = true;
            }

            AttackManager.Instance.SetNewTarget(target);
            StartCoroutine(AttackButtons.Instance.SetAttackButtonsVisibility(true));
        }
    }
}
