/*
 * Signal that forwards a ShowPopupRequest object to its listeners.
 */
using PirateKings.Framework.DataTypes;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
  public class ShowPopupSignal : Signal<ShowPopupRequest>
  {
  }
}
