/*
 * Base for each out-of-spins funnel popup step. Execute increments the shared funnel index on the
 * trigger signal, retains the command and listens for popup close clicks. Closing calls Release,
 * which waits 0.2 seconds on a coroutine, runs DismissCommandElements and only then really
 * releases. Fail dismisses at once, unlocks the funnel signal's input lock and clears the dark
 * background before failing.
 */
using PirateKings.Framework.DataTypes;
using RSG;
using System.Collections;
using UnityEngine;
using JellyTools;

public class OutOfSpinsFunnelPopupCommand : strange.extensions.command.impl.Command
{
    [Inject]
    public OutOfSpinsTriggerFunnelSignal OutOfSpinsTriggerFunnelSignal { get; set; }

    [Inject]
    public PirateKings.Framework.Services.ICoroutineService CoroutineService { get; set; }

    [Inject]
    public PirateKings.Framework.Signals.Popups.PopupClosedSignal PopupClosedSignal { get; set; }

    [Inject]
    public PirateKings.Input.ILegacyInputManager InputManager { get; set; }

    public OutOfSpinsFunnelPopupCommand()
    {

    }

    public override void Execute()
    {
        // Subclasses call base.Execute first, so every step bumps the index even when its own
        // preconditions then fail.
        OutOfSpinsTriggerFunnelSignal.FunnelIndex++;
        Retain();

        SubscribeToPopupClosedClickedEvent();
    }

    IEnumerator WaitOnRelease()
    {
        yield return new WaitForSeconds(0.2f);
        DismissCommandElements();
        // Calls the Command release directly; calling the override here would only start another
        // delayed coroutine.
        base.Release();
    }

    public virtual bool CheckPreconditions()
    {
        return true;
    }

    public virtual void OnPopupClosedClicked()
    {
        Release();
    }

    public override void Release()
    {
        CoroutineService.StartCoroutine(WaitOnRelease());
    }

    public override void Fail()
    {
        DismissCommandElements();
        InputManager.UnlockInput(OutOfSpinsTriggerFunnelSignal.InputLock);
        JellyTools.Utils.JBMonoHelper.HelperGameObject.StartCoroutine(PirateKings.GUI.Darkbackground.UguiDarkBackgrounds.Instance.SetBackground(PirateKings.GUI.Darkbackground.UguiDarkBackgrounds.BackgroundType.None, false));
        base.Fail();
    }

    /// <summary>
    /// Subclasses override this to drop their own event handlers and must call the base to drop the
    /// close handler.
    /// </summary>
    public virtual void DismissCommandElements()
    {
        UnsubscribeToPopupClosedClickedEvent();
    }

    private void SubscribeToPopupClosedClickedEvent()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.PopupClosedClicked -= OnPopupClosedClicked;
        JellyTools.JellyServiceLocator.GameplayEventBus.PopupClosedClicked += OnPopupClosedClicked;
    }

    private void UnsubscribeToPopupClosedClickedEvent()
    {
        JellyTools.JellyServiceLocator.GameplayEventBus.PopupClosedClicked -= OnPopupClosedClicked;
    }
}
