/*
 * Signal carrying a server response on the instance rather than as an argument; Configure is the
 * only way to set it.
 */
namespace PirateKings.Framework.Signals.IncentiveReward
{
  using Signal = strange.extensions.signal.impl.Signal;

  public class IncentivePirateAvatarRewardSequenceSignal : Signal
  {
    public VideoBonusClaimResponse SourceServerResponse { get; private set; }

    public void Configure(VideoBonusClaimResponse serverResponse)
    {
      SourceServerResponse = serverResponse;
    }
  }
}
