/*
 * Opens the gifting view in the top wood bar, with the stored trigger, when gift data has already
 * been fetched, then releases.
 */
using PirateKings.Assets.Scripts.GUI.TopWoodBar;
using PirateKings.Assets.Scripts.GUI.Views;
using PirateKings.Managers.Gifting;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.Gifting
{
    public class OpenGiftingViewCommand : Command
    {
        [Inject]
        public GiftDataManager GiftDataManager { get; set; }

        [Inject]
        public ITopWoodBar WoodBar { get; set; }

        private readonly string _openTrigger;
        
        public OpenGiftingViewCommand(string openTrigger)
        {
            _openTrigger = openTrigger;
        }

        public override void Execute()
        {
            var response = GiftDataManager.GetGiftDataResponse;
            if (response == null)
            {
                // Without fetched data, the command fails and only starts a fetch, so the view is
                // not shown on this call.
                Fail();
                GiftDataManager.GetGiftData();
                return;
            }

            WoodBar.Show(TopWoodBarContentType.Gifting, _openTrigger);
            Release();
        }
    }
}
