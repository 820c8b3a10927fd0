/*
 * Runs to completion synchronously, with no Retain. It reads the latest player image from the
 * client and pushes the balance for the signal's prize type to the game state and the HUD.
 */
using JellyTools;
using strange.extensions.command.impl;

namespace PirateKings.Framework.Commands.IncentiveReward
{
    /// <summary>
    /// The free chest's reward reached the HUD: shows the player's new cash, spins, shields or slot coins (the server
    /// already granted them with the video bonus claim; the player image holds the new balances).
    /// </summary>
    public class UpdateIncetiveRewardCommand : Command
    {
        [Inject]
        public UpdateIncetiveRewardSignal Signal { get; set; }

        [Inject]
        public CKMClient CkmClient { get; set; }

        [Inject]
        public GUIManager GuiManager { get; set; }

        public override void Execute()
        {
            // Cash, spins and shields are taken from this image as absolute balances, so running
            // the command twice shows the same values. Signal.Amount is used only for slot coins.
            Player player = CkmClient.LatestPlayerImage;
            GameManager gameManager = JellySingletonHolder<GameManager, GameManager>.Instance;

            Debugger.Log(string.Format("UpdateIncetiveRewardCommand: {0} x{1}", Signal.PrizeType, Signal.Amount));

            switch (Signal.PrizeType)
            {
                case ChestsTriggerController.ChestPrizeType.Cash:
                    GuiManager.UpdateCash(player.Cash, true);
                    break;

                case ChestsTriggerController.ChestPrizeType.Spins:
                    // Spins are written both to the game manager and to the spin bar, keeping the
                    // stored count and the visual in step.
                    gameManager.Spins = player.Spins;
                    SpinBar.Instance.UpdateSpinsBarVisual(player.Spins, true);
                    break;

                case ChestsTriggerController.ChestPrizeType.Shields:
                    gameManager.Shields = player.Shields;
                    GuiManager.UpdateShields(player.Shields, true);
                    // Both the instance and its Shield are checked, so a missing wheel animation
                    // skips only the effect; the shield balance is already updated.
                    if (WheelAnimationManager.Instance != null && WheelAnimationManager.Instance.Shield != null)
                    {
                        WheelAnimationManager.Instance.Shield.OnRecivedFromWoodenChest();
                    }
                    break;

                case ChestsTriggerController.ChestPrizeType.SlotCoins:
                    // Unlike the other cases, this adds to the coins rather than setting a
                    // balance, so a repeated signal adds twice. A prize type with no case does
                    // nothing beyond the log.
                    JellySingletonHolder<SlotMachine, SlotMachine>.Instance.AddCoins((int)Signal.Amount);
                    break;
            }
        }
    }
}
