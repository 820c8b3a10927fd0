/*
 * Watches for the Escape key, which Unity also reports for the Android back button, and routes
 * each press through a chain of handlers. The first handler that claims the press stops the chain.
 * Popup close handlers run first, newest subscriber first. Menu close handlers run next, in
 * subscription order. Then a press on the slot machine or island view goes back to the wheel. If
 * nothing claims the press, the exit-application popup is shown. The constructor hooks Update to a
 * per-frame event, and Dispose unhooks it and drops every handler.
 */
using JellyTools;
using JellyTools.Logs;
using JellyTools.Utils;
using PirateKings.Framework.DataTypes;
using System;
using PirateKings.Framework.Services;
using UnityEngine;
using PirateKings.Game.Gameplay;

public class AndroidInputManager : IDisposable
{
    private bool _isEnabled = false;

    public event Func<bool> OnClosePopup;

    public event Func<bool> OnCloseMenu;

    public bool IsExitPopupEnabled { get; set; }

    [Inject]
    public ICoroutineService CoroutineService { get; set; }

    public AndroidInputManager()
    {
        // Removing before adding leaves this instance's Update subscribed at most once.
        JBMonoHelper.HelperGameObject.OnUpdateFrame -= this.Update;
        JBMonoHelper.HelperGameObject.OnUpdateFrame += this.Update;

        this.IsExitPopupEnabled = true;
        this.Enable();
    }

    protected void Update()
    {
        // Disable only skips the key check; Update stays subscribed until Dispose.
        if (_isEnabled == false)
        {
            return;
        }

        // GetKeyUp fires once, on the frame the key is released, so holding the key does not
        // repeat the chain.
        if (Input.GetKeyUp(KeyCode.Escape) == true)
        {
            this.OnEscape();
        }
    }

    public void Disable()
    {
        _isEnabled = false;
    }

    public void Enable()
    {
        _isEnabled = true;
    }

    public void OnEscape()
    {
        if (OnClosePopup != null)
        {
            Delegate[] functions = OnClosePopup.GetInvocationList();
            // Runs from last to first so the most recently subscribed popup closes first. For
            // example, if popup A subscribed before popup B, B is asked first, and if it returns
            // true, A is never called.
            for (int i = functions.Length - 1; i >= 0; i--)
            {
                Delegate d = functions[i];
                // Skips static handlers, whose Target is null; only instance methods are invoked
                // here.
                if (d.Target != null)
                {
                    if ((bool)d.DynamicInvoke() == true)
                    {
                        return;
                    }
                }
            }
        }

        if (OnCloseMenu != null)
        {
            Delegate[] functions = OnCloseMenu.GetInvocationList();
            // Menu handlers run in subscription order, with no Target check.
            foreach (Delegate f in functions)
            {
                if ((bool)f.DynamicInvoke() == true)
                {
                    return;
                }
            }
        }
        
        if (this.HandleTransitioning() == true)
        {
            return;
        }

        //for default if nobody handled
        this.ShowExitDialogSignal();
    }

    //---------------------------
	// Private Methods 
	//---------------------------
    private void ShowExitDialogSignal()
    {
        // The exit popup needs all three: the main scene loaded, a gameplay context, and
        // IsExitPopupEnabled. Otherwise the press is simply dropped.
        bool isMainSceneLoaded = PirateKingsSceneIndexes.IsMainSceneCurrentlyLoaded();
        if (isMainSceneLoaded == true && JellyServiceLocator.GameplayContext != null && IsExitPopupEnabled == true)
        {
            var popupManager = JellyServiceLocator.GameplayContext.GetInstance<IPopupManager>();
            popupManager.ShowPopup(PopupNamesType.ExitApplication);
        }
    }

    private bool HandleTransitioning()
    {
        // Missing singletons, a running transition or a spinning slot machine all return false, so
        // the press falls through to the exit dialog check.
        if (JellySingletonHolder<TransitionManager, TransitionManager>.Instance == null || JellySingletonHolder<SlotMachine, SlotMachine>.Instance == null)
        {
            return false;
        }

        if (JellySingletonHolder<TransitionManager, TransitionManager>.Instance.IsTransitioning == true || JellySingletonHolder<SlotMachine, SlotMachine>.Instance.IsSpinning == true)
        {
            return false;
        }

        switch (JellySingletonHolder<TransitionManager, TransitionManager>.Instance.CurrentState)
        {
            case TransitionManager.TransitionState.Wheel:
                return false;
            case TransitionManager.TransitionState.SlotMachine:
                // Starts the move back to the wheel through the injected CoroutineService, which
                // must be set before this branch runs.
                this.CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.Wheel));
                return true;
            case TransitionManager.TransitionState.MyIslandView:
                this.CoroutineService.StartCoroutine(JellySingletonHolder<TransitionManager, TransitionManager>.Instance.TransitionTo(TransitionManager.TransitionState.Wheel));
                return true;
            // Steal, Attack, ViewIsland and any other state leave the press unclaimed.
            case TransitionManager.TransitionState.Steal:                
            case TransitionManager.TransitionState.Attack:
            case TransitionManager.TransitionState.ViewIsland:
            default:
                return false;
        }
    }

    public void Dispose()
    {
        // After Dispose, Enable cannot bring key handling back, because the frame subscription is
        // gone.
        JBMonoHelper.HelperGameObject.OnUpdateFrame -= this.Update;
        OnClosePopup = null;
        OnCloseMenu = null;
    }
}
