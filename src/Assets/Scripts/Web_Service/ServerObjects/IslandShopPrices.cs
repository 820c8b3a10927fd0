namespace Assets.Scripts.Web_Service.ServerObjects
{
    /// <summary>
    /// Describes island's shop pricing structure. 
    /// </summary>
    public class IslandShopPrices
    {
        /// <summary>
        /// Base prices are long, so they may exceed the int range.
        /// </summary>
        public long[] BasePrices;
        public float[] PriceSteps;
    }
}
