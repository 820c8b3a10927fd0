/*
 * Signal handing listeners the StrangeUguiDarkBackgrounds background type it concerns.
 */
using PirateKings.GUI.Darkbackground;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
  public class BackgroundClickedSignal : Signal<StrangeUguiDarkBackgrounds.BackgroundType>
  {

  }
}
