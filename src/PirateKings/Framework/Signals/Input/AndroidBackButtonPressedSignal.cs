/*
 * No-argument signal; listeners react to the dispatch itself, nothing else.
 */
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Input
{
  public class AndroidBackButtonPressedSignal : Signal
  {
  }
}
