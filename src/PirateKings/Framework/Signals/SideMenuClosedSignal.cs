/*
 * Signal passing a MainMenuState value to listeners when it is dispatched.
 */
using PirateKings.GUI.MainMenu;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals
{
  public class SideMenuClosedSignal : Signal<MainMenuState>
  {

  }
}
