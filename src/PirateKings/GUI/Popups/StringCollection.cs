namespace PirateKings.GUI.Popups
{
    /// <summary>
    /// Fixed texts and formats of the popups.
    /// </summary>
    public static class StringCollection
    {
        /// <summary>
        /// A daily rate, {0} the formatted amount.
        /// </summary>
        public const string RateFormat = "{0}/day";
    }
}
