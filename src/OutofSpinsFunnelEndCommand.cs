/*
 * Undoes the out-of-spins funnel's screen state when the funnel ends. It releases the input lock
 * carried on the injected trigger signal, starts a coroutine on a helper object that clears the
 * dark background, and turns the Android exit popup back on.
 */
using UnityEngine;
using strange.extensions.command.impl;
using JellyTools;
using JellyTools.Utils;
using PirateKings.Input;
using PirateKings.GUI.Darkbackground;

public class OutofSpinsFunnelEndCommand : Command
{
    [Inject]
	public OutOfSpinsTriggerFunnelSignal outOfSpinsTriggerFunnelSignal { get; set; }

	[Inject]
	public ILegacyInputManager InputManager{ get; set; }

	public override void Execute ()
	{
		// Unlock input
		InputManager.UnlockInput (outOfSpinsTriggerFunnelSignal.InputLock);

		// Hide dark background
		JBMonoHelper.HelperGameObject.StartCoroutine (JellySingletonHolder<UguiDarkBackgrounds,UguiDarkBackgrounds>.Instance.SetBackground (UguiDarkBackgrounds.BackgroundType.None,false));

		// Restore exit confirmation
		JellyServiceLocator.AndroidInput.IsExitPopupEnabled = true;
		
	}
}
