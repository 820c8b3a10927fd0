using strange.extensions.signal.impl;
using Web_Service.ServerObjects.DataObjects;

namespace PirateKings.Framework.Signals.Challenges
{
	// Claims the prizes of the finished challenge
	public class ClaimChallengePrizesSignal : Signal<ChallengeGiftInfo>
	{

	}
}
