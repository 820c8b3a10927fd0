/*
 * Pairs a valuable type with an integer amount and prints both on separate lines.
 */
namespace Web_Service.ServerObjects.DataObjects
{
    using System.Text;

    public class ValuablesAmountData
    {
        public GiftValuableType Valuable;
        public int Amount;

        /// <summary>
        /// The output is three lines, each ending in a newline, including the last.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("ValuablesAmountData:");
            builder.AppendLine("Valuable = " + Valuable);
            builder.AppendLine("Amount = " + Amount);

            return builder.ToString();
        }
    }
}
