/*
 * Shares the game asynchronously. The command retains itself, asks the language manager for the
 * localized data, picks the title and text that match the signal's share event, and opens the
 * share. Share analytics are logged only when the manager reports a successful share. The command
 * then releases, or fails if the language data is unusable.
 */
using JellyTools;
using JellyTools.ShareGame;
using PirateKings.Framework.DataTypes;
using PirateKings.Framework.Signals.ShareGame;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.ShareGame
{
    /// <summary>
    /// Shares the game through the device's share sheet, with the localized title and text of the share event
    /// the signal carries (the texts come with the player's language data).
    /// </summary>
    public class ShareGameCommand : Command
    {
        [Inject]
        public ShareGameSignal ShareGameSignal { get; set; }

        [Inject]
        public IShareGameManager ShareGameManager { get; set; }

        public override void Execute()
        {
            var shareEvent = ShareGameSignal.ShareGameEvent;
            // Retained because GetLanguage answers through a callback; the command stays alive
            // until that callback calls Release or Fail.
            Retain();

            JellyServiceLocator.LanguageManager.GetLanguage(response =>
            {
                // An invalid response or missing share data ends the command with Fail, without
                // sharing and without analytics.
                if (!response.IsValid || response.ShareGame == null)
                {
                    Debugger.Log("ShareGameCommand: no share texts for " + shareEvent, Debugger.LogLevelType.Error);
                    Fail();
                    return;
                }

                string title;
                string text;
                GetShareTexts(response.ShareGame, shareEvent, out title, out text);

                // Release runs whether or not ShareMessage succeeds; only the analytics depend on
                // its result.
                if (ShareGameManager.ShareMessage(title, text))
                {
                    AnalyticsManager.LogShareGame(GetTrigger(shareEvent));
                }
                Release();
            });
        }

        /// <summary>
        /// Only the two attack results plus the shield and steal events have texts of their own.
        /// Every other event falls to the promo popup texts; for example, MainMenuClick shares the
        /// promo title and text.
        /// </summary>
        private static void GetShareTexts(ShareGameLocalizedData data, ShareGameEvent shareEvent, out string title, out string text)
        {
            switch (shareEvent)
            {
                case ShareGameEvent.AttackDamage:
                    title = data.AttackDamageTitle;
                    text = data.AttackDamageShareText;
                    break;
                case ShareGameEvent.AttackDestroy:
                    title = data.AttackDestroyTitle;
                    text = data.AttackDestroyText;
                    break;
                case ShareGameEvent.AttackShield:
                    title = data.AttackShieldTitle;
                    text = data.AttackShieldText;
                    break;
                case ShareGameEvent.Steal:
                    title = data.StealTitle;
                    text = data.StealText;
                    break;
                default:
                    title = data.PromoPopupTitle;
                    text = data.PromoPopupText;
                    break;
            }
        }

        /// <summary>
        /// Groups the three attack events into a single Attack trigger. MainMenuClick maps to
        /// MenuButton, even though it shares promo texts, and any other event counts as PromoPopup.
        /// </summary>
        private static ShareGameTrigger GetTrigger(ShareGameEvent shareEvent)
        {
            switch (shareEvent)
            {
                case ShareGameEvent.MainMenuClick:
                    return ShareGameTrigger.MenuButton;
                case ShareGameEvent.AttackDamage:
                case ShareGameEvent.AttackDestroy:
                case ShareGameEvent.AttackShield:
                    return ShareGameTrigger.Attack;
                case ShareGameEvent.Steal:
                    return ShareGameTrigger.Steal;
                default:
                    return ShareGameTrigger.PromoPopup;
            }
        }
    }
}
