/// <summary>
/// The game's texts, by screen. Each comes from its localization term; the English text stands in when the term
/// has no translation.
/// </summary>
public static class PirateKingStrings
{
    /// <summary>
    /// Looks the term up through I2 Localization and returns the English text when the result is
    /// null, empty or equal to the term itself, so a missing translation shows readable English
    /// instead of the key. For example, an untranslated "Buttons/FreeVideoButton" gives "FREE".
    /// </summary>
    private static string Localize(string term, string english)
    {
        string localized = I2.Loc.ScriptLocalization.Get(term);
        return string.IsNullOrEmpty(localized) || localized == term ? english : localized;
    }

    /// <summary>
    /// The brag texts come in pairs for each outcome (shield, damage, destroy, steal): Block1 takes
    /// the other player's name as {0}, and Block2 has no placeholder. Every property calls Localize
    /// on each read; nothing is cached.
    /// </summary>
    public static class BragManager
    {
        public static string ShieldBragTemplateBlock1 { get { return Localize("Brag/ShieldBragTemplateBlock1", "My shield blocked {0}'s attack!"); } }
        public static string ShieldBragTemplateBlock2 { get { return Localize("Brag/ShieldBragTemplateBlock2", "Nobody gets past my shields. Think you can do better?"); } }
        public static string DamageBragTemplateBlock1 { get { return Localize("Brag/DamageBragTemplateBlock1", "I just blasted {0}'s island!"); } }
        public static string DamageBragTemplateBlock2 { get { return Localize("Brag/DamageBragTemplateBlock2", "My cannons hit hard. Come and get your revenge!"); } }
        public static string DestroyBragTemplateBlock1 { get { return Localize("Brag/DestroyBragTemplateBlock1", "I wrecked {0}'s island!"); } }
        public static string DestroyBragTemplateBlock2 { get { return Localize("Brag/DestroyBragTemplateBlock2", "Nothing left standing. Who's next?"); } }
        public static string StealBragTemplateBlock1 { get { return Localize("Brag/StealBragTemplateBlock1", "I raided {0}'s treasure!"); } }
        public static string StealBragTemplateBlock2 { get { return Localize("Brag/StealBragTemplateBlock2", "The loot is mine. Come and take it back!"); } }
    }

    public static class Buttons
    {
        public static string FreeVideoButton { get { return Localize("Buttons/FreeVideoButton", "FREE"); } }
    }

    /// <summary>
    /// These keys drop the popup name from the property name ("NoFreeVideoPopup/Title" for
    /// NoFreeVideoPopupTitle), unlike the other classes, whose keys repeat the property name after
    /// the class name.
    /// </summary>
    public static class NoFreeVideoPopup
    {
        public static string NoFreeVideoPopupTitle { get { return Localize("NoFreeVideoPopup/Title", "No more free chests"); } }
        public static string NoFreeVideoPopupSubTitle { get { return Localize("NoFreeVideoPopup/SubTitle", "Come back later for more"); } }
        /// <summary>{0} hours, {1} minutes, {2} seconds.</summary>
        public static string NoFreeVideoPopupTimerText { get { return Localize("NoFreeVideoPopup/TimerText", "Next free chest in {0:00}:{1:00}:{2:00}"); } }
        public static string NoFreeVideoPopupText { get { return Localize("NoFreeVideoPopup/Text", "There are no videos right now. Try again later!"); } }
    }

    /// <summary>
    /// {0} is filled by the caller; the text puts an "x" before it.
    /// </summary>
    public static class Powerups
    {
        /// <summary>{0} the miners' speed multiplier.</summary>
        public static string FasterMinersPopupDescription { get { return Localize("Powerups/FasterMinersPopupDescription", "Your pirates mine x{0} faster!"); } }
    }

    /// <summary>
    /// {0} is the number of spins; the text itself has no currency or unit.
    /// </summary>
    public static class Settings
    {
        /// <summary>{0} the spins bonus.</summary>
        public static string ConnectFBTextFormat { get { return Localize("Settings/ConnectFBTextFormat", "Connect and get {0} spins!"); } }
    }

    /// <summary>
    /// OrWaitMinutesFormat pads both parts to two digits, so 5 minutes and 7 seconds read "or wait
    /// 05:07".
    /// </summary>
    public static class SimpleTextPopup
    {
        public static string ConnectToStoreError { get { return Localize("SimpleTextPopup/ConnectToStoreError", "Couldn't connect to the store. Please try again later."); } }
        public static string ConnectionFailure { get { return Localize("SimpleTextPopup/ConnectionFailure", "Connection failure. Please try again."); } }
        /// <summary>{0} minutes, {1} seconds.</summary>
        public static string OrWaitMinutesFormat { get { return Localize("SimpleTextPopup/OrWaitMinutesFormat", "or wait {0:00}:{1:00}"); } }
        /// <summary>{0} who stole, {1} the amount.</summary>
        public static string OutOfCashTheftText { get { return Localize("SimpleTextPopup/OutOfCashTheftText", "{0} stole ${1} from you!"); } }
        public static string PurchaseFailure { get { return Localize("SimpleTextPopup/PurchaseFailure", "The purchase failed."); } }
        public static string SomeOne { get { return Localize("SimpleTextPopup/SomeOne", "Someone"); } }
    }

    /// <summary>
    /// The key keeps the property's abbreviated name, "OkBtnTxt".
    /// </summary>
    public static class SpinPromotionPopup
    {
        public static string OkBtnTxt { get { return Localize("SpinPromotionPopup/OkBtnTxt", "OK"); } }
    }
}
