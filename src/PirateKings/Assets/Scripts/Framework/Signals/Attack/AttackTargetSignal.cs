using strange.extensions.signal.impl;

namespace PirateKings.Assets.Scripts.Framework.Signals.Attack
{
    /// <summary>
    /// The player fired at an item of the attacked island.
    /// </summary>
    public class AttackTargetSignal : Signal<IslandItemType>
    {
    }
}
