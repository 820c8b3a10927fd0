/*
 * Argument-free signal; dispatching it only notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
  public class HideBackgroundSignal : Signal
  {
  }
}
