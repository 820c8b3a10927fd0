/*
 * Broadcasts animation milestones to whatever code subscribes: the wheel switch, the golden wedge,
 * enemy and player bucket movement, avatar reveal and duplicate avatar fades, the cannonball,
 * Inky, powerup bottle states and special offer sequences. Each event has one parameterless Report
 * method that raises it through SafeInvoke. The exception is the powerup event, whose method
 * forwards a PowerupBottleAnimationState. The events are field-like, so only these methods can
 * raise them. The class stores nothing but the subscriber lists and requires no order of calls.
 */
using System;
using JellyTools.Extensions;
using PirateKings.Assets.Scripts.Game.AnimationBehaviours.Powerups;

namespace PirateKings.Game.Events
{
    public class PirateKingsAnimationsEventBus : IPirateKingsAnimationsEventBus
    {
        public event Action WheelSwitchAnimationStarted;
        public void ReportWheelSwitchAnimationStarted()
        {
            WheelSwitchAnimationStarted.SafeInvoke();
        }

        public event Action WheelSwitchAnimationEnded;
        public void ReportWheelSwitchAnimationEnded()
        {
            WheelSwitchAnimationEnded.SafeInvoke();
        }

        public event Action GoldenWedgeAnimationEnded;
        public void ReportGoldenWedgeAnimationEnded()
        {
            GoldenWedgeAnimationEnded.SafeInvoke();
        }

        /// <summary>
        /// These two events are declared as a pair, but their Report methods follow in the reverse
        /// order, so match events and methods by name, not by position, when adding or removing
        /// one.
        /// </summary>
        public event Action EnemyBucketOutOfScreen;
        public event Action EnemyBucketWentAway;
        public void ReportEnemyBucketWentAway()
        {
            EnemyBucketWentAway.SafeInvoke();
        }

        public void ReportEnemyBucketOutOfScreen()
        {
            EnemyBucketOutOfScreen.SafeInvoke();
        }

        public event Action EnemyBucketCameNearTheIsland;
        public void ReportEnemyBucketCameNearTheIsland()
        {
            EnemyBucketCameNearTheIsland.SafeInvoke();
        }

        public event Action EnemyBucketGoOutFromTheIsland;
        public void ReportEnemyBucketGoOutFromTheIsland()
        {
            EnemyBucketGoOutFromTheIsland.SafeInvoke();
        }

        /// <summary>
        /// The three player bucket events are declared together and raised by the three methods
        /// below, each of which names exactly one of them.
        /// </summary>
        public event Action PlayerBucketOutOfScreen;
        public event Action PlayerBucketNearTheWheel;
        public event Action PlayerBucketNearTheIsland;
        public void ReportPlayerBucketNearTheIsland()
        {
            PlayerBucketNearTheIsland.SafeInvoke();
        }

        public void ReportPlayerBucketNearTheWheel()
        {
            PlayerBucketNearTheWheel.SafeInvoke();
        }

        public void ReportPlayerBucketOutOfScreen()
        {
            PlayerBucketOutOfScreen.SafeInvoke();
        }

        /// <summary>
        /// These four events are raised by Report methods further down, after the duplicate avatar
        /// group, not next to their declarations.
        /// </summary>
        public event Action AvatarRevealAnimationFinished;
        public event Action CannonballShot;
        public event Action InkyEntrance;
        public event Action InkyInactive;

        public event Action NewPirateAvatarBoughtHideAnimationFinished;
        public void ReportNewPirateAvatarBoughtHideAnimationFinished()
        {
            NewPirateAvatarBoughtHideAnimationFinished.SafeInvoke();
        }

        public event Action DuplicateAvatarFadeOutAnimationEnded;
        public void ReportDuplicateAvatarFadeOutAnimationEnded()
        {
            DuplicateAvatarFadeOutAnimationEnded.SafeInvoke();
        }

        public event Action DuplicateAvatarFadeInAnimationEnded;
        public void ReportDuplicateAvatarFadeInAnimationEnded()
        {
            DuplicateAvatarFadeInAnimationEnded.SafeInvoke();
        }

        public event Action RevealDuplicateAvatarAnimationEnded;
        public void ReportRevealDuplicateAvatarAnimationEnded()
        {
            RevealDuplicateAvatarAnimationEnded.SafeInvoke();
        }

        public event Action HideDuplicateAvatarAnimationStarted;
        public void ReportHideDuplicateAvatarAnimationStarted()
        {
            HideDuplicateAvatarAnimationStarted.SafeInvoke();
        }

        public void ReportAvatarRevealAnimationFinished()
        {
            AvatarRevealAnimationFinished.SafeInvoke();
        }

        public void ReportCannonballShot()
        {
            CannonballShot.SafeInvoke();
        }

        public void ReportInkyEntrance()
        {
            InkyEntrance.SafeInvoke();
        }

        public void ReportInkyInactive()
        {
            InkyInactive.SafeInvoke();
        }

        /// <summary>
        /// The argument says which bottle state finished, so a single event serves every state and
        /// listeners tell the states apart by its value.
        /// </summary>
        public event Action<PowerupBottleAnimationState> PowerupAnimationStateCompleted;
        public void ReportPowerupAnimationStateCompleted(PowerupBottleAnimationState state)
        {
            PowerupAnimationStateCompleted.SafeInvoke(state);
        }

        /// <summary>
        /// The sequence-end and chest-end events are separate, so a listener for the whole special
        /// offer sequence is not told when only the chest clip finishes.
        /// </summary>
        public event Action SpecialOfferAnimationSequenceEnd;
        public event Action SpecialOfferChestAnimationEnd;

        public void ReportSpecialOfferChestAnimationEnd()
        {
            SpecialOfferChestAnimationEnd.SafeInvoke();
        }

        public void ReportSpecialOfferAnimationSequenceEnd()
        {
            SpecialOfferAnimationSequenceEnd.SafeInvoke();
        }
    }
}
