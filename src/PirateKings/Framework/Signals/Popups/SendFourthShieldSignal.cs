/*
 * Signal passing a single string argument to its listeners.
 */
using JellyTools;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
  public class SendFourthShieldSignal : Signal<string>
  {
  }
}
