using JellyTools;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.Tutorial
{
    /// <summary>
    /// The player claimed the reward of the tutorial-end popup: the tutorial is over. Logs the end of the tutorial,
    /// reports it to the install tracking and shows the player's cash.
    /// </summary>
    public class ClaimEndTutorialRewardCommand : Command
    {
        [Inject]
        public TutorialManager TutorialManager { get; set; }

        [Inject]
        public GUIManager GuiManager { get; set; }

        public override void Execute()
        {
            if (!TutorialManager.InTutorial)
            {
                return;
            }

            TutorialManager.EndTutorial();

            long cash = JellyServiceLocator.CkmClient.LatestPlayerImage.Cash;
            AnalyticsManager.LogTutorialEnded(cash);
            JellyServiceLocator.UserTrackingManager.ReportTutorialEnd();
            GuiManager.UpdateCash(cash, true);
        }
    }
}
