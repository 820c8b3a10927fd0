/*
 * Signal passing a background type, then two bool flags, in that order, to listeners.
 */
using PirateKings.GUI.Darkbackground;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.Popups
{
	public class ShowBackgroundSignal : Signal<StrangeUguiDarkBackgrounds.BackgroundType, bool, bool>
	{

	}
}
