using JellyTools;
using PirateKings.Input;
using strange.extensions.signal.impl;

/// <summary>
/// Signal used to tell the system that the outOfSpinsTriggerFunell should play
/// </summary>
public class OutOfSpinsTriggerFunnelSignal : Signal
{
  
  public InputLockObject InputLock;
  public int FunnelIndex;
  /// <summary>
  /// Declared new, so only calls made through this exact type reset the index and lock input.
  /// </summary>
  public new void Dispatch()
  {
    this.FunnelIndex = -1;
    InputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(InputMode.UGuiOnly, "Out of spins funnel", "Lock input during funnel", false));
    base.Dispatch();  
  }
}
