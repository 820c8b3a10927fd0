using strange.extensions.command.api;

/// <summary>
/// Binds the out-of-spins funnel: when the player runs out of spins, the popups are offered one after the other
/// (buy spins, watch a video, invite friends, connect to Facebook) until one succeeds; the end command releases the
/// input and the dark background.
/// </summary>
public static class OutOfSpinsSequenceUtil
{
    public static void OutOfSpinsSequenceBuilder(ICommandBinder commandBinder)
    {
        commandBinder.Bind<OutOfSpinsTriggerFunnelSignal>().InSequence()
            .To<OutOfSpinsPopupCommand>()
            .To<WatchVideoPopupCommand>()
            .To<InviteFriendPopupCommand>()
            .To<FacebookConnectPopupCommand>()
            .To<OutofSpinsFunnelEndCommand>();
    }
}
