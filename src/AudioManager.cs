/*
 * Plays sound effects and background music through three child audio sources created by Init: one
 * for one-shot and delayed effects, one for a single looping effect, and one for music, which
 * starts the main theme at once. Volume levels live in public fields and are pushed to the sources
 * by the two per-channel setters, while SetVolumes only stores them. Effects are looked up by
 * position in the SoundFX array. Music switches and smooth volume changes run as coroutines on
 * this object and fade frame by frame. Methods that touch a source need Init to have run, and only
 * the public PlayFX checks for it.
 */
using System.Collections;
using UnityEngine;
using JellyTools;
using PirateKings.Assets.Scripts.Utils.CoroutineUtils;

/// <summary>
/// Manages playing music and FX files throughout the game.
/// </summary>
public class AudioManager : JellySingleton<AudioManager, AudioManager>
{
    private const float MUSIC_CHANGE_DURATION = 1.0f;
    /// <summary>
    /// These are used only as switch keys in GetMusicAudioClipByName, and no asset is loaded by
    /// these names.
    /// </summary>
    private const string MAIN_THEME_MUSIC_CLIP_NAME = "MainThemeMusic";
    private const string EASTER_MUSIC_CLIP_NAME = "EasterMusic";
    private AudioSource _fxAudioSource;
    private AudioSource _fxLooperAudioSource;
    private AudioSource _musicAudioSource;

    // Default audio/music volumes
    public float DefaultAudioVolume = 1.0f;
    public float DefaultMusicVolume = 0.5f;

    /// <summary>
    /// These are the current levels. Assigning these fields alone leaves the sources unchanged
    /// until SetAudioVolume or SetMusicVolume runs.
    /// </summary>
    public float AudioVolume;
    public float MusicVolume;

    [SerializeField]
    private AudioClip _mainThemeMusic;
    [SerializeField]
    private AudioClip _easterMinigameMusic;

    /// <summary>
    /// Indexed by the numeric value of SoundFXType, so element i holds the clip for the member
    /// declared i-th. Entries may be null.
    /// </summary>
    [HideInInspector]
    public AudioClip[] SoundFX;

    /// <summary>
    /// Members have no explicit values, so each member's number is its declaration position.
    /// Inserting or reordering members shifts which SoundFX slot every later member reads.
    /// </summary>
    public enum SoundFXType
    {
        WheelButtonPress,
        WheelSpinLoop,
        WheelSpinEnd,
        WheelWinCashSmall,
        WheelWinSpins,
        WheelWinSteal,
        WheelWinAttack,
        WheelWinShield,
        AttackCannonShoot,
        AttackCannonWhistle,
        AttackBoom,
        AttackShieldCrack,
        DailyReelSpin,
        DailyReelStop,
        DailyCashFlow,
        DailyLeverPull,
        ShopBuild,
        ShopItemBuiltStar,
        ShopItemBuy,
        StarGain,
        UIClick,
        Transition,
        WaterSplash,
        TreasureJump,
        TreasureHit,
        ShieldGainSuccess,
        ShieldGainFail,
        StealNumberPop,
        StealCashBounce,
        StealCashExplode,
        Confetti,
        TreasureChestExplosion,
        TreasureChestCashCount,
        CashKingBarChange,
        CashKingBarStars,
        SpinBarFill,
        WheelButtonPressFail,
        AttackReturn,
        WheelWinCashMedium,
        WheelWinCashLarge,
        FoundCashKing,
        FlyToOtherIsland,
        DailyLeverRelease,
        IslandDown,
        IslandUp,
        NotEnoughCash,
        PaytableZoom,
        StarBounce,
        StealIslandZoom,
        StealReturnToWheel,
        AttackSparksBlowOut,
        AttackCannonRotate,
        AttackSparkLoop,
        AttackSparksStart,
        AvatarShow,
        DailyFreeCoinSpinLoop,
        TreasureChestReadyShake,
        TreasureChestZoom,
        TreasureBreakTheLockShow,
        ScrollOpen,
        ScrollClose,
        PremiumPurchaseSpins,
        PremiumPurchaseCash,
        WheelStop1,
        WheelStop2,
        WheelStop3,
        WheelStop4,
        WheelStop5,
        DailySlotWin,
        DailySlotBigWin,
        DailySlotInsertCoin,
        DailySlotCoinFly,
        ArriveToIsland,
        FlagDrop,
        OpenMap,
        MapDrop1,
        MapDrop2,
        ShipSail,
        DailyCoinsDrop,
        WheelButtonRelease,
        StealTrumpetsPositive,
        StealTrumpetsBroken,
        SlotCoinsDrop,
        StealBadgeEffect,
        TopMenuShow,
        TopMenuHide,
        TopMenuChange,
        CompletedIslandsCashClaim,
        CompletedIslandsCoinHit,
        CompletedIslandsButtonClick,
        CompletedIslandsBuyPirate,
        CompletedIslandsPirateLand,
        WheelSwitchRegularSliceChange,
        WheelSwitchCenterIn,
        WheelSwitchCenterOut,
        WheelSwitchTopIn,
        WheelSwitchTopOut,
        WheelSwitchBottomIn,
        WheelSwitchBottomOut,
        WheelSwitchSpecialSlicePre,
        WheelSwitchSpecialSliceSlam,
        WheelSwitchSpecialSlicePost,
        WheelSwitchBaseOpening,
        InkyAttackExitInky,
        InkyAttackExitTentacles,
        InkyAttackExitWater,
        InkyGotShield,
        InkyGotSteal,
        InkyGotSpins,
        InkyEntranceInky,
        InkyEntranceTentacles,
        InkyEntranceWater,
        InkyExitInky,
        InkyExitTentacles,
        InkyExitWater,
        InkyNewsAttack,
        InkySmilesInIdle,
        AvatarChestAppears,
        AvatarChestOpens,
        AvatarPopoutFromChest,
        AvatarDisappear,
        AvatarListed,
        DuplicateBarFill,
        DuplicateBarFull,
        DuplicateBucketAppear,
        WoodenChestArrive,
        WoodenChestCash,
        WoodenChestChestOpen1,
        WoodenChestChestOpen2,
        WoodenChestDailyCoin,
        WoodenChestShield,
        WoodenChestSpins,
        WoodenChestStar,
        BottleGlassBreak,
        GodSound,
        PickaxeEnter,
        PickaxeImpact,
        PowerUpStoreClose,
        PowerUpStoreOpen,
        BottleJump,
        CashGiftClaimed,
        SpinsGiftClaimed,
        DailyCoinGiftClaimed,
        ShieldGiftClaimed,
        CantClaimShieldGift,
        ItemsDisappearPoof,
        ChestDisappearWoop,
        ButtonRingIconUnlock,
        SpecialWheelIconsChange, 
        ChristmasTournamentSkullAppear, 
        ChristmasTournamentSkullFlight,
        ChristmasTournamentSkullBounce,
        ChristmasTournamentCounterTick,
        ChristmasPrizesAppear, 
        ChristmasPrizeBeginFlight,
        ChristmasPrizesCameToGiftBox,
        ChristmasTournamentPopupOpen,
        ChristmasTournamentPopupClose,
        GenericTournamentSkullAppear,
        GenericTournamentPopupOpen, 
        WheelBetMultiplierGolden,
        WheelBetMultiplierPlusMinusButton,
        WheelBetMultiplierWheelUpdateSound,
        WheelBetMultiplierWheelUpdateSoundShort,
        EasterMiniGameCoinsFlying,
        EasterMiniGameEggBreaksWithBunny,
        EasterMiniGameEggBreaksWithCash,
        EasterMiniGameGameOver,
        EasterMiniGameLeavesOpen,
        EasterMiniGameLeavesClose,
        EasterMiniGameLeavesPopupAppears,
        EasterMiniGameMonkeyEnters,
        EasterMiniGameMonkeyExits,
        EasterMiniGameMonkeyBouncesBomb,
        EasterMiniGameBombExplosion,
        EasterMiniGameCoinsMultiplied,
        MiniGame3ChestsRevealChests,
        MiniGame3ChestsYouWinPopup,
        MiniGame3ChestsChestIdle,
        MiniGame3ChestsChestArrive,
    };

    private bool _isInit;
    
    /// <summary>
    /// TurnOffMusic saves this level for RestorePreviousMusicVolume. It starts at 0, so restoring
    /// without a prior TurnOffMusic mutes the music.
    /// </summary>
    private float _previousMusicVolume;

    public override void Init()
    {
        _fxAudioSource = CreateAudioSource("FX source");
        _fxLooperAudioSource = CreateAudioSource("FX loop source");
        // Only this source loops, so one looping effect can play at a time, and PlayFX with isLoop
        // replaces its clip.
        _fxLooperAudioSource.loop = true;
        
        _musicAudioSource = CreateAudioSource("Music source");
        // Music volume comes from MusicVolume as it stands at Init, so a SetVolumes call made
        // earlier takes effect here. The two FX sources keep their default volume until
        // SetAudioVolume runs.
        _musicAudioSource.volume = MusicVolume;
        _musicAudioSource.clip = _mainThemeMusic;
        _musicAudioSource.loop = true;
        _musicAudioSource.Play();

        _isInit = true;
    }

    private AudioSource CreateAudioSource(string gameObjName)
    {
        var gameObj = new GameObject(gameObjName);
        var audioSource = gameObj.AddComponent<AudioSource>();
        gameObj.transform.parent = transform;
        return audioSource;
    }

    public void TurnOffMusic()
    {
        // Calling this twice in a row saves 0 the second time, after which
        // RestorePreviousMusicVolume leaves the music silent.
        _previousMusicVolume = MusicVolume;
        SetMusicVolume(0.0f);
    }

    public void RestorePreviousMusicVolume()
    {
        SetMusicVolume(_previousMusicVolume);
    }

    public void SetMusicVolume(float f)
    {
        MusicVolume = f;
        _musicAudioSource.volume = MusicVolume;
    }

    public void SetAudioVolume(float f)
    {
        AudioVolume = f;
        _fxAudioSource.volume = AudioVolume;
        _fxLooperAudioSource.volume = AudioVolume;
        JellySingletonHolder<FireworksAudioManager, FireworksAudioManager>.Instance.UpdateVolume();
    }

    public void SetVolumes(float audioVol, float musicVol)
    {
        // NaN inputs are replaced by the defaults (1 and 0.5), and any other value, including one
        // outside 0 to 1, is stored as given. Nothing is applied to the sources here.
        if (float.IsNaN(audioVol))
        {
            audioVol = DefaultAudioVolume;
        }
        if (float.IsNaN(musicVol))
        {
            musicVol = DefaultMusicVolume;
        }
        AudioVolume = audioVol;
        MusicVolume = musicVol;
    }

    public void PlayFX(SoundFXType toPlay, bool isLoop = false, float delay = 0, float pitch = 1f)
    {
        if (!_isInit)
        {
            return;
        }
        
        // The effect is skipped silently when effects are muted, GameManager has not finished
        // init, the enum value lies outside the array, or the slot checked below is empty.
        if (AudioVolume <= 0.0f || !JellySingletonHolder<GameManager, GameManager>.Instance.IsInit || SoundFX.Length <= (int)toPlay || (int)toPlay < 0)
        {
            return;
        }

        AudioClip tmpSound = SoundFX[(int)toPlay];

        if (tmpSound == null)
        {
            return;
        }
        
        // Loops go to the dedicated source, which restarts with the new clip and pitch.
        if (isLoop)
        {
            _fxLooperAudioSource.clip = tmpSound;
            _fxLooperAudioSource.pitch = pitch;
            _fxLooperAudioSource.Play();
        }
        else
        {
            _fxAudioSource.pitch = pitch;
            // A delayed sound uses the source's single clip slot, so another delayed call replaces
            // a pending one. Immediate sounds use PlayOneShot and can overlap.
            if (delay>0f)
            {
                _fxAudioSource.clip = tmpSound;
                _fxAudioSource.PlayDelayed(delay);
            }
            else
            {
                _fxAudioSource.PlayOneShot(tmpSound);
            }
        }
    }

    public float GetFXLength(AudioManager.SoundFXType toGet)
    {
        // Unlike PlayFX, this does no range check, so the value must index into SoundFX. An empty
        // slot reports length 0.
        AudioClip tmpSound = SoundFX[(int)toGet];

        if (tmpSound == null)
        {
            return 0.0f;
        }
        
        return tmpSound.length;
    }

    public void StopAllFX()
    {
        _fxAudioSource.Stop();
        _fxLooperAudioSource.Stop();
    }

    public void StopFXLoop()
    {
        _fxLooperAudioSource.Stop();
    }

    private void PlayFX(AudioClip clip)
    {
        if (AudioVolume <= 0.0f || !JellySingletonHolder<GameManager, GameManager>.Instance.IsInit)
        {
            return;
        }

        _fxAudioSource.PlayOneShot(clip);
    }

    public void SetVolumesSmooth(float sfxVol, float musicVol, float duration)
    {
        // The coroutine runs on this object, so it stops if the object is deactivated or
        // destroyed.
        StartCoroutine(SetVolumesSmoothCoro(sfxVol, musicVol, duration));
    }

    IEnumerator SetVolumesSmoothCoro(float sfxVol, float musicVol, float duration)
    {
        // Fades both levels linearly from their starting values to the targets and applies them
        // every frame. For example, effects going from 1 to 0 over 2 s read 0.75 after 0.5 s.
        // Mathf.Lerp clamps t to 1, so the last pass cannot overshoot, and the set after the loop
        // lands exactly on the targets.
        var startTime = Time.time;
        var startSfxVol = AudioVolume;
        var startMusicVol = MusicVolume;
        float elapsed;
        do
        {
            elapsed = Time.time - startTime;
            var t = elapsed / duration;
            var currentSfxVol = Mathf.Lerp(startSfxVol, sfxVol, t);
            var currentMusicVol = Mathf.Lerp(startMusicVol, musicVol, t);
            // SetVolumes stores the pair, and then the two setters push the stored values to the
            // sources.
            SetVolumes(currentSfxVol, currentMusicVol);
            SetAudioVolume(AudioVolume);
            SetMusicVolume(MusicVolume);
            yield return null;
        } while (elapsed < duration);
        SetVolumes(sfxVol, musicVol);
        SetAudioVolume(AudioVolume);
        SetMusicVolume(MusicVolume);
    }

    public void ChangeMusicToMinigame()
    {
        ChangeMusic(EASTER_MUSIC_CLIP_NAME);
    }
    
    public void ChangeMusicToMainTheme()
    {
        ChangeMusic(MAIN_THEME_MUSIC_CLIP_NAME);
    }

    private void ChangeMusic(string musicName)
    {
        StartCoroutine(ChangeMusicCoroutine(musicName));
    }

    private IEnumerator ChangeMusicCoroutine(string musicName)
    {
        // The volume is captured before the fade, because the fade rewrites MusicVolume down to 0.
        var previousMusicVolume = MusicVolume;
        // Gradually reduce music volume to 0.
        yield return StartCoroutine(LerpMusicVolume(0.0f, MUSIC_CHANGE_DURATION));
        // Yielding the nested coroutine waits for the fade-out to finish before the clip is
        // swapped. Play starts the new clip from its beginning.
        var clip = GetMusicAudioClipByName(musicName);
        _musicAudioSource.clip = clip;
        _musicAudioSource.Play();
        // Gradually return music volume to its original value.
        yield return StartCoroutine(LerpMusicVolume(previousMusicVolume, MUSIC_CHANGE_DURATION));
    }

    private IEnumerator LerpMusicVolume(float targetVolume, float duration)
    {
        // This is the same per-frame linear fade as SetVolumesSmoothCoro, for music only. With
        // MUSIC_CHANGE_DURATION of 1 s, a change fades out over 1 s and back in over 1 s.
        var startTime = Time.time;
        var startMusicVolume = MusicVolume;
        float elapsed;
        do
        {
            elapsed = Time.time - startTime;
            var t = elapsed / duration;
            var currentMusicVol = Mathf.Lerp(startMusicVolume, targetVolume, t);
            SetMusicVolume(currentMusicVol);
            yield return null;
        } while (elapsed < duration);
        SetMusicVolume(targetVolume);
    }

    private AudioClip GetMusicAudioClipByName(string clipName)
    {
        // Any unrecognised name falls through to the main theme.
        switch (clipName)
        {
            case EASTER_MUSIC_CLIP_NAME:
                return _easterMinigameMusic;
            case MAIN_THEME_MUSIC_CLIP_NAME:
            default:
                return _mainThemeMusic;
        }
    }
}
