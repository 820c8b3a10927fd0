/*
 * Argument-free signal that carries a ShareGameEvent as a property on the instance.
 */
using PirateKings.Framework.DataTypes;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.ShareGame
{
  public class ShareGameSignal : Signal
  {
    public ShareGameEvent ShareGameEvent { get; set; }
  }
}
