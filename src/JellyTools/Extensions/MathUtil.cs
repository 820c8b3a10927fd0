namespace JellyTools.Extensions
{
    /// <summary>
    /// Small arithmetic helpers.
    /// </summary>
    public static class MathUtil
    {
        /// <summary>
        /// The price before a discount: postDiscountPrice = price * (1 - discount), discount a fraction (0.25 = 25%).
        /// </summary>
        public static float GetPricePreDiscount(float postDiscountPrice, float discount)
        {
            if (discount >= 1f)
            {
                return postDiscountPrice;
            }

            return postDiscountPrice / (1f - discount);
        }
    }
}
