/*
 * Payload-free signal; only its dispatch reaches the listeners.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Tournaments
{
  public class SkullReachedCounterSignal : Signal
  {
  
  }
}
