/*
 * Exposes the avatar-received sequence manager on the same GameObject, which RequireComponent
 * keeps present, fetching it with GetComponent on first access and caching it for later reads.
 */
using PirateKings.Game.MyPirateAvatar.VisualBehaviours;
using UnityEngine;

namespace PirateKings.Framework.Mediators
{
    [RequireComponent(typeof(PirateAvatarReceivedSequenceManager))]
    public class MyPirateAvatarsView : strange.extensions.mediation.impl.View
    {
        private PirateAvatarReceivedSequenceManager _avatarReceivedSequenceManager;

        public PirateAvatarReceivedSequenceManager AvatarReceiveSequenceManager
        {
            get
            {
                if (_avatarReceivedSequenceManager == null)
                {
                    _avatarReceivedSequenceManager = GetComponent<PirateAvatarReceivedSequenceManager>();
                }

                return _avatarReceivedSequenceManager;
            }
        }
    }
}
