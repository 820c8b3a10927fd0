/*
 * A funnel step that always shows the out-of-spins popup and plays the spin bar's no-more-spins
 * effect, with no precondition check. A successful in-app purchase ends it with Fail. A failed
 * purchase is ignored, so the popup stays until closed, which releases through the base class.
 */
using PirateKings.Framework.DataTypes;
using RSG;
using JellyTools;

public class OutOfSpinsPopupCommand : OutOfSpinsFunnelPopupCommand
{
    [Inject]
    public GUIManager GuiManager { get; set; }

    public OutOfSpinsPopupCommand()
    {

    }

    public override void Execute()
    {
        base.Execute();
        SubscribeToInAppPurchaseCompleteEvent();
        GuiManager.ShowOutOfSpins(PopupTrigger.OutOfSpins);

        JellyTools.JellyServiceLocator.CoroutineService.StartCoroutine(SpinBar.Instance.PlayNoMoreSpinsEffect());
    }

    private void OnInAppPurchaseComplete(bool wasSucceful)
    {
        // Only a successful purchase reacts; false leaves the command waiting.
        if (wasSucceful)
        {
            Fail();
        }
    }

    public override void DismissCommandElements()
    {
        base.DismissCommandElements();
        UnsubscribeToInAppPurchaseCompleteEvent();
    }

    private void SubscribeToInAppPurchaseCompleteEvent()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete -= OnInAppPurchaseComplete;
        JellyTools.JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete += OnInAppPurchaseComplete;
    }

    private void UnsubscribeToInAppPurchaseCompleteEvent()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.InAppPurchaseComplete -= OnInAppPurchaseComplete;
    }
}
