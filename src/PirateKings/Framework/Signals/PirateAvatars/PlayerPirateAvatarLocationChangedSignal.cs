/*
 * Signal passing a single PirateAvatarLocationType value to each listener on dispatch.
 */
using PirateKings.Game.MyPirateAvatar.DataTypes;
using strange.extensions.signal.impl;

namespace PirateKings.Framework.Signals.PirateAvatars
{
  public class PlayerPirateAvatarLocationChangedSignal : Signal<PirateAvatarLocationType>
  {
  }
}
