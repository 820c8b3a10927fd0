/*
 * Sends a fourth shield through the server client to the receiver identified by a Facebook id;
 * nothing in Execute waits for a reply.
 */
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Gifting
{
    public class SendFourthShieldCommand : Command
    {
        [Inject]
        public CKMClient CkMClient { get; set; }

        private readonly string _receiverFacebookId;

        public SendFourthShieldCommand(string receiverFacebookId)
        {
            _receiverFacebookId = receiverFacebookId;
        }

        public override void Execute()
        {
            CkMClient.SendFourthShield(_receiverFacebookId);
        }
    }
}
