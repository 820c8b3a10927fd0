using System;
using Assets.Scripts.Wheel.Interfaces;
using JellyTools;
using JellyTools.Extensions;
using PirateKings.Framework.DataTypes.MiniGames;
using PirateKings.Framework.DataTypes.MiniGames.PickUntilFail;
using PirateKings.Framework.Helpers;
using PirateKings.Framework.Signals.Gameplay.Wheel;
using RSG;
using UnityEngine;

/// <summary>
/// The wheel of fortune: holds the segments of the player's island, spins at the current bet when the player has
/// the spins for it (else starts the out-of-spins funnel), and stops on the segment the server chose: the result
/// is reported to the game (OnFinishSpin, WheelSpinEndSignal, GameManager). The big button (PirateKings.Game.LuckyWheels.Button)
/// spins it when touched; the spin is sent to the server (CKMClient.SpinWheel) at the bet of IWheelBetsController.
/// </summary>
public class Wheel : JellySingleton<Wheel, Wheel>, IPirateKingsWheel
{
    #region Serialized

    [SerializeField] private GameObject _spinButton;
    [SerializeField] private Transform _wheelTransform;

    #endregion

    #region Members

    private WheelSegmentEconomy[] _segments = new WheelSegmentEconomy[0];
    private WheelBetMultiplier _betMultiplier = new WheelBetMultiplier(1, 1);
    private int _islandLevel;
    private object _result;
    private int _spinId;
    // the shields the player had when the spin started (three at most)
    private int _shieldsAtSpin;
    private const int MaxShields = 3;

    #endregion

    #region Events

    public event Action<bool> OnSpinStarterd;
    public event Action<WheelSegmentEconomy> OnFinishSpin;

    #endregion

    #region Properties

    public SpinBar SpinBar
    {
        get { return SpinBar.Instance; }
    }

    public bool IsSpinning { get; private set; }

    public WheelSegmentEconomy[] Segments
    {
        get { return _segments; }
    }

    #endregion

    #region Public

    public void SetSegmentsEconomy(WheelSegmentEconomy[] segments)
    {
        _segments = segments ?? new WheelSegmentEconomy[0];
    }

    public void AdjustToIsland(PlayerIsland island, WheelBetMultiplier betMultiplier, bool isFirstAdjustment,
        Promise<FinishIslandResponse> promise = null, FinishIslandResponse response = null)
    {
        if (island != null)
        {
            _islandLevel = island.Level;
        }

        if (betMultiplier != null)
        {
            _betMultiplier = betMultiplier;
        }

        Debugger.Log(string.Format("Wheel adjusted to island {0}, bet {1}, first: {2}", _islandLevel, _betMultiplier, isFirstAdjustment));
        if (isFirstAdjustment)
        {
            // the segments show the island's economies from the start
            JellyServiceLocator.WheelBetsController.SyncWheelVisualAfterSwitch();
        }

        if (promise != null)
        {
            promise.Resolve(response);
        }
    }

    public void SetButtonVisibility(bool isVisible)
    {
        if (_spinButton != null)
        {
            _spinButton.SetActive(isVisible);
        }
    }

    /// <summary>
    /// Starts a spin at the current bet. Returns false (and starts the out-of-spins funnel) when the player has
    /// not the spins the bet costs.
    /// </summary>
    public bool Spin(bool isAutoSpin)
    {
        if (IsSpinning)
        {
            return false;
        }

        _betMultiplier = JellyServiceLocator.WheelBetsController.CurrentWheelBetMultiplier;
        int spins = JellyServiceLocator.CkmClient.LatestPlayerImage != null ? JellyServiceLocator.CkmClient.LatestPlayerImage.Spins : 0;
        if (spins <= 0 || spins < _betMultiplier.SpinsCost)
        {
            TriggerOutOfSpins();
            return false;
        }

        IsSpinning = true;
        _result = null;
        _spinId++;
        _shieldsAtSpin = JellyServiceLocator.CkmClient.LatestPlayerImage.Shields;

        OnSpinStarterd.SafeInvoke(isAutoSpin);
        JellyServiceLocator.GetGameplaySignal<WheelSpinStartSignal>().Dispatch();
        JellyServiceLocator.CkmClient.SpinWheel(_betMultiplier.Multiplier, OnSpinResponse);
        return true;
    }

    /// <summary>
    /// The server's answer to the spin: the wheel stops on that segment.
    /// </summary>
    public void StopOnSegment(int segmentIndex)
    {
        if (segmentIndex < 0 || segmentIndex >= _segments.Length)
        {
            Debugger.Log("Wheel got a result outside its segments: " + segmentIndex, Debugger.LogLevelType.Error);
            IsSpinning = false;
            return;
        }

        _result = segmentIndex;
        if (_wheelTransform != null)
        {
            _wheelTransform.localRotation = Quaternion.Euler(0f, 0f, -360f * segmentIndex / _segments.Length);
        }

        WheelSegmentEconomy economy = GetLastResultSegmentEconomy();
        Debugger.Log("Wheel stops on segment " + segmentIndex + " (" + economy.EconomyType + ")");
        JellySingletonHolder<GameManager, GameManager>.Instance.OnReceivedSpinResult(economy);
        AnalyticsManager.LogSpin(_betMultiplier.SpinsCost, _spinId, economy);

        IsSpinning = false;
        OnFinishSpin.SafeInvoke(economy);
        JellyServiceLocator.GetGameplaySignal<WheelSpinEndSignal, WheelSegmentEconomy>().Dispatch(economy);
    }

    #endregion

    #region Private

    // The server took the spins and credited the segment's reward: show them, then stop on the segment
    private void OnSpinResponse(SpinWheelResponse response)
    {
        if (response.IsConnectionFailure || !response.IsValid)
        {
            Debugger.Log("Wheel: the spin failed: " + response.ErrorCode, Debugger.LogLevelType.Error);
            IsSpinning = false;
            return;
        }

        Player player = response.PlayerState;
        JellySingletonHolder<GameManager, GameManager>.Instance.Spins = player.Spins;
        SpinBar.UpdateSpinsBarVisual(player.Spins, true);
        GUIManager guiManager = JellySingletonHolder<GUIManager, GUIManager>.Instance;
        guiManager.UpdateCash(player.Cash, true);
        guiManager.UpdateShields(player.Shields, false);

        StopOnSegment(response.Result);
        HandOnResult(response);
    }

    // The spin's answer goes on to what it starts: the attack or the steal of its segment, the pick-until-fail teaser or game
    private void HandOnResult(SpinWheelResponse response)
    {
        WheelSegmentEconomy economy = GetLastResultSegmentEconomy();
        if (economy != null && economy.EconomyType == WheelEconomyType.Attack)
        {
            AttackManager.Instance.StartAttackSequence(response, false);
        }
        else if (economy != null && economy.EconomyType == WheelEconomyType.Steal)
        {
            JellySingletonHolder<GameManager, GameManager>.Instance.BeginStealSequence(false);
        }
        else if (economy != null && economy.EconomyType == WheelEconomyType.Shield && _shieldsAtSpin >= MaxShields)
        {
            // a shield the full shields can't hold: the fourth-shield tab offers it to a matie
            Debugger.Log("Wheel: a shield landed with the shields full");
            JellyServiceLocator.GameplayEventBus.ReportShieldsAtMax();
        }

        MiniGameNameType teaser = MiniGamesHelper.GetMiniGameTeaserToPlay(response);
        if (teaser != MiniGameNameType.None)
        {
            JellyServiceLocator.MiniGameManager.PlayMiniGameTeaser(teaser);
        }
        else if (MiniGamesHelper.GetMiniGameToPlay(response) == MiniGameNameType.PickUntilFail)
        {
            MiniGamesHelper.PrintMiniGameData(MiniGameNameType.PickUntilFail, response);
            JellyServiceLocator.MiniGameManager.StartMiniGame(new StartPickUntilFailRequest(new MiniGamePickUntilFailData(response.MgpufData.MgpufInfo)));
        }
    }

    private WheelSegmentEconomy GetLastResultSegmentEconomy()
    {
        return _result == null ? null : _segments[(int)_result];
    }

    private void TriggerOutOfSpins()
    {
        if (LoginResponseContainer.LoginResponse != null && LoginResponseContainer.LoginResponse.Variables.is_out_of_spins_funnel_enabled)
        {
            Debugger.Log("Wheel: out of spins, the out-of-spins funnel starts");
            JellyServiceLocator.GetGameplaySignal<OutOfSpinsTriggerFunnelSignal>().Dispatch();
            return;
        }

        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowOutOfSpins(PopupTrigger.OutOfSpins);
    }

    #endregion
}
