/*
 * One resource and its amount inside a bundle, with display formatting chosen by resource type.
 */
using PirateKings.Assets.Scripts.Framework.Helpers;

namespace PirateKings.Framework.DataTypes.Store
{
    public class BundleItem
    {
        public PlayerResourceType Valuable;
        public long Amount;

        public string GetFormatedAmount()
        {
            // Cash and Spins use different CashAmountFormatHelper formats, and any other resource
            // prints the raw number.
            switch (Valuable)
            {
                case PlayerResourceType.Cash:
                    return CashAmountFormatHelper.GetStringForAmountKM(Amount);
                case PlayerResourceType.Spins:
                    return CashAmountFormatHelper.GetStringForAmountWithPeriod(Amount);
                default:
                    return Amount.ToString();
            }
        }

    }    
}
