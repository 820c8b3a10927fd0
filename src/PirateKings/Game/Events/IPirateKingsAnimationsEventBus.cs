/*
 * Declares the bus through which animation code tells game code that a keyframe or animation phase
 * was reached. Events and Report methods pair by name (Report plus the event name), but the two
 * halves of a pair are not always declared side by side, so find a pair by its name rather than by
 * its position. Only the powerup pair carries a value, the bottle's animation state.
 */
using System;
using PirateKings.Assets.Scripts.Game.AnimationBehaviours.Powerups;

namespace PirateKings.Game.Events
{
    /// <summary>
    /// Animation keyframes reported to the game: each Report call raises its event.
    /// </summary>
    public interface IPirateKingsAnimationsEventBus
    {
        event Action WheelSwitchAnimationStarted;
        void ReportWheelSwitchAnimationStarted();
        event Action WheelSwitchAnimationEnded;
        void ReportWheelSwitchAnimationEnded();
        event Action GoldenWedgeAnimationEnded;
        void ReportGoldenWedgeAnimationEnded();
        /// <summary>
        /// These two events come before both of their Report methods, which are declared in reverse
        /// order.
        /// </summary>
        event Action EnemyBucketOutOfScreen;
        event Action EnemyBucketWentAway;
        void ReportEnemyBucketWentAway();
        void ReportEnemyBucketOutOfScreen();
        event Action EnemyBucketCameNearTheIsland;
        void ReportEnemyBucketCameNearTheIsland();
        event Action EnemyBucketGoOutFromTheIsland;
        void ReportEnemyBucketGoOutFromTheIsland();
        event Action PlayerBucketOutOfScreen;
        event Action PlayerBucketNearTheWheel;
        event Action PlayerBucketNearTheIsland;
        void ReportPlayerBucketNearTheIsland();
        void ReportPlayerBucketNearTheWheel();
        void ReportPlayerBucketOutOfScreen();
        /// <summary>
        /// These four events get their Report methods further down, after the duplicate-avatar
        /// pairs.
        /// </summary>
        event Action AvatarRevealAnimationFinished;
        event Action CannonballShot;
        event Action InkyEntrance;
        event Action InkyInactive;
        event Action NewPirateAvatarBoughtHideAnimationFinished;
        void ReportNewPirateAvatarBoughtHideAnimationFinished();
        event Action DuplicateAvatarFadeOutAnimationEnded;
        void ReportDuplicateAvatarFadeOutAnimationEnded();
        event Action DuplicateAvatarFadeInAnimationEnded;
        void ReportDuplicateAvatarFadeInAnimationEnded();
        event Action RevealDuplicateAvatarAnimationEnded;
        void ReportRevealDuplicateAvatarAnimationEnded();
        event Action HideDuplicateAvatarAnimationStarted;
        void ReportHideDuplicateAvatarAnimationStarted();
        void ReportAvatarRevealAnimationFinished();
        void ReportCannonballShot();
        void ReportInkyEntrance();
        void ReportInkyInactive();
        /// <summary>
        /// The only pair with a payload: the handler learns which PowerupBottleAnimationState
        /// completed.
        /// </summary>
        event Action<PowerupBottleAnimationState> PowerupAnimationStateCompleted;
        void ReportPowerupAnimationStateCompleted(PowerupBottleAnimationState state);
        /// <summary>
        /// The chest animation's end and the whole special-offer sequence's end are separate
        /// events, so a handler can react to the chest before the sequence closes.
        /// </summary>
        event Action SpecialOfferAnimationSequenceEnd;
        event Action SpecialOfferChestAnimationEnd;
        void ReportSpecialOfferChestAnimationEnd();
        void ReportSpecialOfferAnimationSequenceEnd();
    }
}
