/*
 * Player resources the store deals in, numbered from zero in declaration order.
 */
namespace PirateKings.Framework.DataTypes.Store
{
    public enum PlayerResourceType
    {
        Cash,
        Spins,
        Shield,
        SlotMachineCoin
    }
}
