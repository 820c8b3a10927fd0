using Assets.Scripts.Web_Service.ServerObjects;
using System;
using System.Collections;
using JellyTools;
using UnityEngine;

/// <summary>
/// The islands of the game screen: the player's own island (built from the server's image of it) and the island
/// attacked or viewed, the sea waves, and the island shop's prices; and the steal screen's islands: the player picks one
/// and steals from its owner (the Cash King or another player), then sails back to the wheel.
/// </summary>
public class IslandManager : JellySingleton<IslandManager, IslandManager>
{
    public Island PlayerIsland;
    public Island AttackIsland;
    public ParticleSystem Waves;
    public StealIsland[] StealIslands;
    public float StealResultSeconds = 2f;

    public IslandShopPrices ShopPrices { get; private set; }

    public bool DidFinishMaxIsland
    {
        get { return PlayerIsland != null && PlayerIsland.CurrentLevel >= Island.MaxIslandLevel; }
    }

    public void InitializePlayerIsland(PlayerIsland island, Action onReady)
    {
        PlayerIsland.Type = Island.IslandType.MyIsland;
        StartCoroutine(PlayerIsland.SetItems(island, onReady));
        Debugger.Log("IslandManager player island level " + (island != null ? island.Level : 0));
    }

    public IEnumerator UpdatePlayerIsland(PlayerIsland island, Action onReady)
    {
        yield return StartCoroutine(PlayerIsland.SetItems(island, onReady));
        PlayerIsland.ShowFlag();
    }

    public void UpdateShopPrices(IslandShopPrices prices)
    {
        ShopPrices = prices;
    }

    // The camera reached the steal screen
    public void OnReachedSteal()
    {
        AttackIsland.gameObject.SetActive(false);
        // the steal screen takes touches on its islands only
        JellyServiceLocator.InputManager.SetModal(Array.ConvertAll(StealIslands, stealIsland => stealIsland.gameObject));
        if (Waves != null)
        {
            Waves.Play();
        }
        AnalyticsManager.LogStealStarted(GameManager.Instance.StealForcedAfterDisconnection);
    }

    // The player picked an island of the steal screen
    public void Steal(StealIsland island)
    {
        byte index = (byte)Array.IndexOf(StealIslands, island);
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.StealIslandZoom);
        string[] friendIds = JellyServiceLocator.PreloginManager.Data.DontSendFacebookIdsToServer ? null : JellyServiceLocator.PirateKingsFacebook.PlayingFriendsIds;
        JellyServiceLocator.CkmClient.Steal(index, friendIds, response => StartCoroutine(OnStealResponse(index, response)));
    }

    private IEnumerator OnStealResponse(byte index, StealResponse response)
    {
        if (response.IsConnectionFailure || !response.IsValid)
        {
            Debugger.Log("IslandManager: the steal failed: " + response.ErrorCode, Debugger.LogLevelType.Error);
            yield break;
        }

        LoginResponseContainer.LoginResponse.StoredAttackOrSteal = null;
        SimplePlayer victim = response.IslandIdentities[index];
        bool isCashKing = index == response.CashKingIndex;
        long stolen = response.Multiplier > 1 ? response.StolenAmountMultiplied : response.StolenAmount;
        JellyServiceLocator.TraceLogManager.WriteEntry("Steal complete:    stolen: " + stolen + " from " + victim.Name + ",    new amount: " + response.PlayerState.Cash, "Main");

        AudioManager.Instance.PlayFX(isCashKing ? AudioManager.SoundFXType.FoundCashKing : AudioManager.SoundFXType.StealCashExplode);
        JellyServiceLocator.StealFxManager.PlayStolenAmountEffect(stolen);
        if (response.Multiplier > 1)
        {
            JellyServiceLocator.StealFxManager.PlayMultipliedStealEffect(response.Multiplier);
        }
        AnalyticsManager.LogStealEnded(index, victim.IslandLevel, isCashKing, GameManager.Instance.StealForcedAfterDisconnection, stolen,
            JellyServiceLocator.FriendsManager.Friends.Contains(victim), response.PublicID, response.StolenAmount, multiplierUsed: response.Multiplier);
        AchievementManager.OnCashGain(stolen);
        GUIManager.Instance.UpdateCash(JellyServiceLocator.CkmClient.LatestPlayerImage.Cash, true);

        yield return new WaitForSeconds(StealResultSeconds);

        JellyServiceLocator.InputManager.ClearModal();
        AudioManager.Instance.PlayFX(AudioManager.SoundFXType.StealReturnToWheel);
        yield return StartCoroutine(TransitionManager.Instance.TransitionTo(TransitionManager.TransitionState.Wheel));
    }
}
