/*
 * Drives the daily treasure chest from being locked, through the zoom-in to break its lock and the
 * request that opens it, to the zoom-out that shows the winnings. A login response or
 * UpdateTreasureChestState marks the chest ready once free spins reach a server threshold, which
 * starts the alternating shake loop. Touching a ready chest zooms in. When the lock's OnBrokeLock
 * fires, TryOpeningLid asks for the contents, and the reply leads either to OpenLid and
 * OnZoomedOut or, on failure, to ReturnFromConnectionFailure. CurrentState records where this path
 * stands and decides what the Android close event does, while _lockedAnimation keeps PlayAnimation
 * calls from overlapping.
 */
using System.Collections;
using Assets.Scripts.Managers;
using PirateKings.Input;
using UnityEngine;
using JellyTools;

public class TreasureChest : JellySingleton<TreasureChest, TreasureChest>, ITouchable
{
    /// <summary>
    /// Each value except None maps to one of the clip name constants below. PlayAnimation indexes
    /// _animation by that name and reads the clip's length, so the names have to match clips on
    /// this object's Animation component.
    /// </summary>
    public enum AnimationType
    {
        None,
        PressLocked,
        OpenChest,
        ShakeChest1,
        ShakeChest2,
        MoveLock
    }

    private const string PRESS_LOCKED = "Press Locked";
    private const string OPEN_CHEST = "Chest Open";
    private const string SHAKE_CHEST1 = "Shake 1";
    private const string SHAKE_CHEST2 = "Shake 2";
    private const string LOCK_MOVE_ANIMATION = "Press";

    [SerializeField]
    private GameObject _lockTextObj = null;

    public Lock Lock;
    public GameObject GodRayParticles;
    public ParticleSystem OpenExplosion;
    public ParticleSystem CoinFlowParticles;
    public ParticleSystem CoinExplosion;
    public TreasureChestInnerCoins InnerCoins;
    public StealText WonAmount;

    private AnimationType _animationType = AnimationType.None;

    public float MinShakeInterval = 1.5f;
    public float MaxShakeInterval = 3.5f;

    public float ShakeIntensity;
    public float ShakeDecay;

    public bool IsZoomedIn { get; private set; }
    public bool IsReady { get; private set; }

    /// <summary>
    /// Moves from NoInteraction to ZoomingIn in OnTouch, then to BreakingLock when the zoom-in
    /// callback runs. It moves to ZoomingOut once the lock breaks or a close event arrives, and
    /// back to NoInteraction in either zoom-out callback.
    /// </summary>
    public enum ChestState
    {
        NoInteraction,
        ZoomingIn,
        BreakingLock,
        ZoomingOut
    }

    public ChestState CurrentState { get; private set; }

    // State bools.
    private bool _isOpened;
    private bool _isCheating;

    // Animation control.
    private bool _lockedAnimation;

    private MoveTween _wonAmountMoveTween;
    private ScaleTween _wonAmountScaleTween;
    /// <summary>
    /// Held from the server reply until OnZoomedOut writes it into WonAmount, so the figure appears
    /// only after the camera has pulled back.
    /// </summary>
    private long _wonAmount;

    // Input lock object.
    private InputLockObject _inputLock;

    private Animation _animation;
    private Collider _collider;

    public override void Init()
    {
        JellyServiceLocator.GameplayEventBus.OnLoggedIn += OnLoggedIn;

        Lock.OnBrokeLock += TryOpeningLid;
        _animation = GetComponent<Animation>();
        _collider = GetComponent<Collider>();
        _collider.enabled = true;

        _isOpened = false;

        _wonAmountMoveTween = WonAmount.GetComponent<MoveTween>();
        _wonAmountScaleTween = WonAmount.GetComponent<ScaleTween>();

        CurrentState = ChestState.NoInteraction;

        var androidInput = JellyServiceLocator.AndroidInput;
        androidInput.OnCloseMenu += GotCloseEvent;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        var androidInput = JellyServiceLocator.AndroidInput;
        androidInput.OnCloseMenu -= GotCloseEvent;
        JellyServiceLocator.GameplayEventBus.OnLoggedIn -= OnLoggedIn;
    }

    /// <summary>
    /// While the camera is zooming it returns true and does nothing else. While the lock is being
    /// broken it switches to ZoomingOut and starts the return. It returns false only in
    /// NoInteraction.
    /// </summary>
    private bool GotCloseEvent()
    {
        if (CurrentState == ChestState.ZoomingIn || CurrentState == ChestState.ZoomingOut)
        {
            return true;
        }
        else if (CurrentState == ChestState.BreakingLock)
        {
            CurrentState = ChestState.ZoomingOut;
            StartCoroutine(ReturnFromConnectionFailure());
            return true;
        }

        return false;
    }

    /// <summary>
    /// Plays one clip at a time: while _lockedAnimation is set an unforced call returns at once,
    /// and forcePlay skips that check. Any request other than a shake first stops the shake loop
    /// and, if a shake clip is playing, waits one Shake 1 length. None with forcePlay serves as a
    /// stop: it halts the clips and clears the flag.
    /// </summary>
    public IEnumerator PlayAnimation(AnimationType animationType, bool forcePlay = false)
    {
        if (_lockedAnimation && !forcePlay)
        {
            yield break;
        }

        _lockedAnimation = true;

        if (animationType != AnimationType.ShakeChest1 && animationType != AnimationType.ShakeChest2)
            StopShakingChest();

        if (_animation.IsPlaying(SHAKE_CHEST1) || _animation.IsPlaying(SHAKE_CHEST2))
        {
            yield return new WaitForSeconds(_animation[SHAKE_CHEST1].length);
        }

        _animation.Stop();

        string playingAnimation;

        switch (animationType)
        {
            case AnimationType.None:
                _lockedAnimation = false;
                yield break;

            case AnimationType.PressLocked:

                JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.TreasureJump, false, 0, 1);
                playingAnimation = PRESS_LOCKED;
                break;

            case AnimationType.OpenChest:

                playingAnimation = OPEN_CHEST;
                yield return new WaitForSeconds(_animation[OPEN_CHEST].length);
                break;

            case AnimationType.ShakeChest1:
                JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.TreasureChestReadyShake, false, 0, 1);
                playingAnimation = SHAKE_CHEST1;
                break;

            case AnimationType.ShakeChest2:
                JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.TreasureChestReadyShake, false, 0, 1);
                playingAnimation = SHAKE_CHEST2;
                break;

            case AnimationType.MoveLock:
                playingAnimation = LOCK_MOVE_ANIMATION;
                break;

            default:
                _lockedAnimation = false;
                Debug.LogError("Attempted to play unhandled treasure chest animation.");
                yield break;
        }

        _animation.Play(playingAnimation);
        // The flag stays set for the clip's full length, so an unforced call made in the meantime,
        // such as a shake from the loop, is dropped rather than queued.
        yield return new WaitForSeconds(_animation[playingAnimation].length);
        _lockedAnimation = false;
    }

    /// <summary>
    /// Undoes a zoom-in after a failed open request or a close event during the lock break. It
    /// stops the clips and the camera shake, puts the lock and its text back, then zooms out and
    /// restores the slot machine and menus. Input is locked from before the zoom-out until 1.2 s
    /// after it starts, and the zoom callback returns the state to NoInteraction.
    /// </summary>
    private IEnumerator ReturnFromConnectionFailure()
    {
        IsZoomedIn = false;
        StartCoroutine(PlayAnimation(AnimationType.None, true));
        // Kill all effects.
        JellySingletonHolder<CameraShake, CameraShake>.Instance.Stop();
        JellySingletonHolder<GUIManager, GUIManager>.Instance.BreakTheLock.Hide();
        _lockTextObj.SetActive(true);
        Lock.Reset();

        // Lock input.
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.None, name, "ReturnFromConnectionFailure", false));

        yield return new WaitForEndOfFrame();

        StartCoroutine(JellySingletonHolder<CameraManager, CameraManager>.Instance.ZoomOnChest(true, ZoomedOutAfterFail));

        // The zoom coroutine above is started, not awaited, so these steps run while the camera is
        // still moving. The collider that OnTouch disabled comes back on here.
        _collider.enabled = true;

        JellySingletonHolder<SlotMachine, SlotMachine>.Instance.Move(true);

        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowBuyTokensButton();
        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowSideMenu();
        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowTopRightMenu();

        yield return new WaitForSeconds(1.2f);

        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowNavigationButtons(false);
        JellyServiceLocator.InputManager.ClearModal();
        JellyServiceLocator.InputManager.UnlockInput(_inputLock);
    }

    private void ZoomedOutAfterFail()
    {
        CurrentState = ChestState.NoInteraction;
    }

    private void OnLoggedIn(LoginResponse response)
    {
        UpdateTreasureChestState(response.FreeSlotSpinsCount);
    }

    /// <summary>
    /// The chest is ready when the free spin count meets or exceeds
    /// slot_treasure_open_free_spin_amount. With a threshold of 5, a count of 5 or 6 turns the god
    /// rays on and starts shaking, while a count of 4 turns the rays off. The lock receives the raw
    /// count either way.
    /// </summary>
    public void UpdateTreasureChestState(int freeSlotSpinCount)
    {
        if (freeSlotSpinCount >= LoginResponseContainer.LoginResponse.Variables.slot_treasure_open_free_spin_amount)
        {
            IsReady = true;
            GodRayParticles.SetActive(true);

            StartShakingChest();
        }
        else
        {
            IsReady = false;
            GodRayParticles.SetActive(false);
        }

        Lock.SetTreasureChestDaysLeft(freeSlotSpinCount);
    }

    /// <summary>
    /// Runs when the lock reports it broke. Setting ZoomingOut first means that a close event
    /// arriving while the request is pending is answered true without starting a second return.
    /// </summary>
    private void TryOpeningLid()
    {
        CurrentState = ChestState.ZoomingOut;

        if (_isCheating)
        {
            // Fill out the chest response instead of asking the server.
            OnOpenChestResponse(new OpenChestResponse());
        }
        else
        {
            CKMClient ckm = JellyServiceLocator.CkmClient;
            JellyServiceLocator.TraceLogManager.WriteEntry("Requesting to open chest: Cash before: " + ckm.LatestPlayerImage.Cash, "Main");
            ckm.OpenChest(OnOpenChestResponse);
        }
    }

    /// <summary>
    /// A connection failure, or an invalid reply outside cheat mode, sends the player back through
    /// ReturnFromConnectionFailure and leaves IsReady unchanged. On success the chest stops being
    /// ready, the amount is stored for OnZoomedOut and reported to analytics and achievements, and
    /// OpenLid runs the opening.
    /// </summary>
    private void OnOpenChestResponse(OpenChestResponse openChestResponse)
    {
        if (openChestResponse.IsConnectionFailure)
        {
            StartCoroutine(ReturnFromConnectionFailure());
            return;
        }

        if (!_isCheating && !openChestResponse.IsValid)
        {
            Debug.LogError(string.Format("An error occured: {0}", openChestResponse.ErrorCode));
            StartCoroutine(ReturnFromConnectionFailure());
            return;
        }

        IsReady = false;

        OpenGraph.PostUnlockTreasureChest(JellyServiceLocator.PirateKingsFacebook.FirstName, null);

        _wonAmount = openChestResponse.WonAmount;
        AnalyticsManager.AddEarnings(_wonAmount);
        AnalyticsManager.SetChestEarningAmount(_wonAmount);

        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.TreasureChestExplosion);

        AchievementManager.OnChestOpen();
        AchievementManager.OnCashGain(openChestResponse.WonAmount);

        AnalyticsManager.LogDailyChestOpened(openChestResponse.WonAmount);
        StartCoroutine(OpenLid());
    }

    /// <summary>
    /// Each yield return StartCoroutine waits for the inner coroutine to finish, so the forced
    /// stop, the open clip and the half-second pause run in order before the camera pulls back.
    /// </summary>
    private IEnumerator OpenLid()
    {
        yield return StartCoroutine(PlayAnimation(AnimationType.None, true));
        JellySingletonHolder<GUIManager, GUIManager>.Instance.BreakTheLock.Hide();
        yield return StartCoroutine(PlayAnimation(AnimationType.OpenChest, true));
        yield return new WaitForSeconds(.5f);
        JellySingletonHolder<AudioManager, AudioManager>.Instance.PlayFX(AudioManager.SoundFXType.TreasureChestCashCount);
        StartCoroutine(JellySingletonHolder<CameraManager, CameraManager>.Instance.ZoomOnChest(true, OnZoomedOut));
        _collider.enabled = true;
        _isOpened = true;

        JellySingletonHolder<SlotMachine, SlotMachine>.Instance.Move(true);

        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowBuyTokensButton();
        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowSideMenu();
        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowTopRightMenu();
        yield return new WaitForSeconds(1);

        // After a one second pause, the cash display is refreshed from the latest player image and
        // the token countdown that OnTouch hid is shown again.
        CKMClient ckmClient = JellyTools.JellyServiceLocator.CkmClient;
        JellySingletonHolder<GUIManager, GUIManager>.Instance.UpdateCash(ckmClient.LatestPlayerImage.Cash);
        yield return StartCoroutine(JellySingletonHolder<TokenCountdown, TokenCountdown>.Instance.Show());
    }

    /// <summary>
    /// Called when the zoom-out started in OpenLid ends. It releases the modal and the input lock,
    /// then shows the winnings with group separators, so 1234567 becomes 1,234,567 under an en-US
    /// culture.
    /// </summary>
    private void OnZoomedOut()
    {
        JellyServiceLocator.InputManager.ClearModal();
        JellyServiceLocator.InputManager.UnlockInput(_inputLock);

        WonAmount.UpdateText(_wonAmount.ToString("N0"));
        _wonAmountMoveTween.Play();
        _wonAmountScaleTween.Play();

        JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowNavigationButtons(false);
        CurrentState = ChestState.NoInteraction;
        IsZoomedIn = false;
    }

    /// <summary>
    /// Hides every visible part of the lock, turns off touches on the chest and starts the coin
    /// effects. The two coroutines run side by side: the burst plays for 0.3 s, and the coin flow
    /// starts at 1 s, hides the inner coins and stops at 2.25 s.
    /// </summary>
    public void DestroyLock()
    {
        Lock.LockParts.Play(true);
        _lockTextObj.SetActive(false);

        Lock.GetComponent<Renderer>().enabled = false;

        _collider.enabled = false;

        Lock.LockCracksRenderer.enabled = false;

        OpenExplosion.Emit(50);

        GodRayParticles.SetActive(false);

        InnerCoins.GlowEffect.SetActive(true);

        StartCoroutine(PlayCoinExplosion());
        StartCoroutine(PlayCoinCollectAnimation());
    }

    private IEnumerator PlayCoinExplosion()
    {
        CoinExplosion.Play();
        yield return new WaitForSeconds(0.3f);
        CoinExplosion.Stop();
    }

    private IEnumerator PlayCoinCollectAnimation()
    {
        yield return new WaitForSeconds(1);
        CoinFlowParticles.Play();
        InnerCoins.Hide();
        yield return new WaitForSeconds(1.25f);
        CoinFlowParticles.Stop();
    }

    /// <summary>
    /// Once _isOpened is set, touches do nothing, and nothing here clears it. Otherwise any clip
    /// and the shake loop are stopped first. A ready chest zooms in, passes the lock object to
    /// SetModal, hides the slot machine and menus, and disables its own collider so it cannot be
    /// tapped again mid-zoom.
    /// </summary>
    public void OnTouch()
    {
        if (_isOpened)
            return;

        StartCoroutine(PlayAnimation(AnimationType.None, true));

        if (IsReady)
        {
            CurrentState = ChestState.ZoomingIn;
            IsZoomedIn = true;

            JellyServiceLocator.InputManager.SetModal(Lock.gameObject);

            StartCoroutine(JellySingletonHolder<CameraManager, CameraManager>.Instance.ZoomOnChest(false, FinishedZoomingIn));

            JellySingletonHolder<TokenCountdown, TokenCountdown>.Instance.Hide();

            _collider.enabled = false;
            JellySingletonHolder<SlotMachine, SlotMachine>.Instance.Move(false);
            JellySingletonHolder<GUIManager, GUIManager>.Instance.HideBuyTokensButton();
            JellySingletonHolder<GUIManager, GUIManager>.Instance.HideSideMenu();
            JellySingletonHolder<GUIManager, GUIManager>.Instance.HideTopRightMenu();
            JellySingletonHolder<GUIManager, GUIManager>.Instance.HideNavigationButtons();
        }
        else
        {
            AnalyticsManager.LogDailyLockedChestClicked(Lock.DaysLeft);
            // StartCoroutine runs the forced None call above up to its first yield. If a shake
            // clip is still playing, the flag is therefore still set and this unforced request
            // returns without playing.
            StartCoroutine(PlayAnimation(AnimationType.PressLocked));
            JellySingletonHolder<GUIManager, GUIManager>.Instance.ShowTreasureChestPopup();
        }
    }

    private void FinishedZoomingIn()
    {
        CurrentState = ChestState.BreakingLock;
    }

    public void OnRelease()
    {
        
    }

    /// <summary>
    /// The coroutine is started by name so that StopShakingChest can stop it with the same string.
    /// Both methods skip the call on an inactive object, where Unity cannot start coroutines.
    /// </summary>
    public void StartShakingChest()
    {
        if (IsReady && gameObject.activeInHierarchy)
        {
            StartCoroutine("ShakeChest");
        }
    }

    public void StopShakingChest()
    {
        if (gameObject.activeInHierarchy)
        {
            StopCoroutine("ShakeChest");
        }
    }

    /// <summary>
    /// Alternates Shake 1 and Shake 2 until it is stopped by name. Each pause is the clip's length
    /// plus a random gap between MinShakeInterval and MaxShakeInterval: with a 1 s clip and the
    /// defaults, the next shake comes 2.5 to 4.5 s later. A shake refused by the animation flag is
    /// skipped, but the alternation still moves on.
    /// </summary>
    private IEnumerator ShakeChest()
    {
        bool isShake1 = true;

        while (true)
        {
            string currentAnimation;
            if (isShake1)
            {
                currentAnimation = SHAKE_CHEST1;
                StartCoroutine(PlayAnimation(AnimationType.ShakeChest1));
                isShake1 = false;
            }
            else
            {
                currentAnimation = SHAKE_CHEST2;
                StartCoroutine(PlayAnimation(AnimationType.ShakeChest2));
                isShake1 = true;
            }

            yield return new WaitForSeconds(_animation[currentAnimation].length + UnityEngine.Random.Range(MinShakeInterval, MaxShakeInterval));
        }
    }

    /// <summary>
    /// Does nothing unless GameConfig.IsDevelopment is set. Otherwise it turns on cheat mode and
    /// passes exactly the threshold, which makes the chest ready.
    /// </summary>
    private void CheatUnlock()
    {
        // This shouldn't be for release.
        if (!JellyServiceLocator.GameConfig.IsDevelopment)
        {
            return;
        }

        _isCheating = true;
        UpdateTreasureChestState(LoginResponseContainer.LoginResponse.Variables.slot_treasure_open_free_spin_amount);
    }

    public void OnLidOpen()
    {
        JellySingletonHolder<CameraShake, CameraShake>.Instance.Shake(.3f, .02f);
    }
}
