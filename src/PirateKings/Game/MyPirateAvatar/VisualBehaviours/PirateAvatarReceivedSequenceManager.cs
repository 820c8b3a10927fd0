/*
 * Runs one reveal at a time. StartPirateAvatarReceivedSequence stores the data, subscribes to the
 * animations bus, adds the avatar to the inventory and requests its icons. The icon callback sets
 * the image, raises AvatarAssetsRetrieved and fires the animator trigger, and the bus's
 * reveal-finished event then ends the sequence. _isPlaying makes AvatarRevealAnimationFinished
 * fire only once until the next start and decides whether OnDestroy unsubscribes.
 */
using System;
using JellyTools;
using PirateKings.Framework.DataTypes;
using PirateKings.Game.MyPirateAvatar.DataTypes;
using PirateKings.Game.MyPirateAvatar.Inventory;
using UnityEngine;

namespace PirateKings.Game.MyPirateAvatar.VisualBehaviours
{
    /// <summary>
    /// Reveals a pirate avatar the player received (from a chest, a video or a purchase): gets the avatar's assets,
    /// plays the reveal (new avatar or duplicate turned into credits) and reports when the reveal animation ended
    /// (the animator's reveal state reports it on the animations event bus).
    /// </summary>
    public class PirateAvatarReceivedSequenceManager : MonoBehaviour
    {
        private const string REVEAL_NEW_TRIGGER = "RevealNew";
        private const string REVEAL_DUPLICATE_TRIGGER = "RevealDuplicate";

        [SerializeField] private Animator _animator;
        [SerializeField] private UnityEngine.UI.Image _avatarIcon;

        private bool _isPlaying;

        public event Action AvatarAssetsRetrieved;
        public event Action<bool> AvatarRevealAnimationFinished;

        public PirateAvatarReceiveSequenceData CurrentSequence { get; private set; }

        public void StartPirateAvatarReceivedSequence(PirateAvatarReceiveSequenceData data)
        {
            CurrentSequence = data;
            _isPlaying = true;
            Debugger.Log(string.Format("Pirate avatar received: {0} (new: {1}, chest {2})", data.PirateAvatar, data.IsNew, data.ChestType));

            // Removing before adding keeps a single subscription when a new sequence starts before
            // the last one has finished.
            JellyServiceLocator.AnimationsEventBus.AvatarRevealAnimationFinished -= OnRevealAnimationFinished;
            JellyServiceLocator.AnimationsEventBus.AvatarRevealAnimationFinished += OnRevealAnimationFinished;

            IPirateAvatarsInventory inventory = JellyServiceLocator.PirateAvatarsInventory;
            inventory.AddAvatar(data.PirateAvatar);
            // PirateAvatar loads the icons synchronously, so this callback runs before this method
            // returns, and without an animator so does the finish.
            inventory[data.PirateAvatar].GetIconsVisualDataAsync(OnAvatarAssetsRetrieved);
        }

        private void OnAvatarAssetsRetrieved(PirateAvatarsInventoryCallResultType result, PirateAvatarIconsVisualData icons)
        {
            // A NotFound result still comes with an icons object, so the sprite can be set to null
            // here.
            if (_avatarIcon != null && icons != null)
            {
                _avatarIcon.sprite = icons.PirateIconSprite;
            }

            if (AvatarAssetsRetrieved != null)
            {
                AvatarAssetsRetrieved();
            }

            if (_animator != null)
            {
                _animator.SetTrigger(CurrentSequence.IsNew ? REVEAL_NEW_TRIGGER : REVEAL_DUPLICATE_TRIGGER);
            }
            else
            {
                // Nothing to animate: the reveal is over at once
                OnRevealAnimationFinished();
            }
        }

        private void OnRevealAnimationFinished()
        {
            // Drops a second finish, from the bus or from the no-animator path, once the sequence
            // has ended.
            if (!_isPlaying)
            {
                return;
            }

            _isPlaying = false;
            JellyServiceLocator.AnimationsEventBus.AvatarRevealAnimationFinished -= OnRevealAnimationFinished;

            if (AvatarRevealAnimationFinished != null)
            {
                // The argument is always true; it carries no outcome here.
                AvatarRevealAnimationFinished(true);
            }
        }

        private void OnDestroy()
        {
            // Unsubscribes only while playing, because finishing has already removed the handler.
            if (_isPlaying)
            {
                JellyServiceLocator.AnimationsEventBus.AvatarRevealAnimationFinished -= OnRevealAnimationFinished;
            }
        }
    }
}
