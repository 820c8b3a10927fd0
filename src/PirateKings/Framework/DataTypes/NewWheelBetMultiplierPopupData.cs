/*
 * Popup payload holding one integer multiplier, set once in the constructor.
 */
namespace PirateKings.Framework.DataTypes
{
    public class NewWheelBetMultiplierPopupData : PopupData
    {
        public int Multiplier { get; private set; }

        public NewWheelBetMultiplierPopupData(int multiplier)
        {
            Multiplier = multiplier;
        }
    }
}
