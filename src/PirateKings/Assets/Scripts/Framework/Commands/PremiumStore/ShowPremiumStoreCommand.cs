/*
 * Gets the signal data through its constructor, logs the store opening to analytics with the
 * opening button and the promo popup's extra data, then shows the premium store content in the
 * injected top wood bar and releases the command. Without data it fails before logging or showing
 * anything.
 */
using PirateKings.Assets.Scripts.Framework.Signals.PremiumStore;
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.PremiumStore
{
    /// <summary>
    /// Opens the premium store in the top wood bar, with the store (cash or spins) and the button it was opened from.
    /// </summary>
    public class ShowPremiumStoreCommand : Command
    {
        private readonly ShowPremiumStoreSignalData _data;

        public ShowPremiumStoreCommand(ShowPremiumStoreSignalData data)
        {
            _data = data;
        }

        [Inject]
        public ITopWoodBar TopWoodBar { get; set; }

        public override void Execute()
        {
            // Checked first because every later step reads _data; Fail ends the command as failed
            // instead of releasing it.
            if (_data == null)
            {
                Fail();
                return;
            }

            Debugger.Log(string.Format("ShowPremiumStoreCommand: opening the {0} store from {1}", _data.InAppType, _data.ButtonUsedToOpenStore));
            AnalyticsManager.LogStoreOpen(new PremiumStoreAnalytics
            {
                OpeningTrigger = _data.ButtonUsedToOpenStore,
                ExtraData = _data.PromoPopupExtraData
            });

            // The opening button's name is passed as the wood bar's text argument, and the whole
            // signal data goes along as well.
            TopWoodBar.Show(TopWoodBarContentType.PremiumStore, _data.ButtonUsedToOpenStore.ToString(), _data);
            // Released right after Show returns; nothing here waits for the store to finish
            // opening.
            Release();
        }
    }
}
