/*
 * Signal with no arguments, used as a bare dispatch notification.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Tutorial
{
  public class ClaimEndTutorialRewardSignal : Signal
  {
  }
}
