/*
 * Routes attack-flow requests to signals taken from the gameplay context, keeps the currently
 * chosen target, and holds the input lock taken during an attack. SetNewTarget shows the target in
 * the attack menu, stores it and writes a trace entry. UnlockInput releases whatever handle the
 * latest LockInput stored, so a second LockInput before UnlockInput replaces the stored handle.
 */
using PirateKings.Assets.Scripts.Framework.Signals.Attack;
using PirateKings.Input;
using UnityEngine;
using JellyTools;
using PirateKings.Input.MonoHelpers;


public class AttackManager : JellySingleton<AttackManager, AttackManager>
{
    private const string TRACE_LOG_NAME = "Main";

    private SimplePlayer _currentTarget;
    private InputLockObject _inputLock;

    public bool IsTargetHasTheSameIsland = false;
    public bool ForcedAfterDisconnection = false;

    public SimplePlayer CurrentTarget
    {
        get { return _currentTarget; }
    }

    public void StartAttackSequence(SpinWheelResponse result, bool forcedAfterDisconnection)
    {
        var signal = JellyServiceLocator.GameplayContext.GetInstance<StartAttackSequenceSignal>();
        signal.Dispatch(result, forcedAfterDisconnection);
    }
    
    public void AttackTarget(IslandItemType attackItem)
    {
        var signal = JellyServiceLocator.GameplayContext.GetInstance<AttackTargetSignal>();
        signal.Dispatch(attackItem);
    }
    
    public void LockInput(InputMode inputMode, string inputLockRequest)
    {
        // The object's own name is passed as the requester, with the caller's string as the
        // request label. The returned handle is kept for UnlockInput.
        _inputLock = JellyServiceLocator.InputManager.LockInput(new InputLockRequest(inputMode, name, inputLockRequest, false));

    }

    public void UnlockInput()
    {
        JellyServiceLocator.InputManager.UnlockInput(_inputLock);
    }

    public void SetNewTarget(SimplePlayer target)
    {
        // Update the UI in the menu
        JellySingletonHolder<AttackMenu, AttackMenu>.Instance.ShowTarget(target);

        _currentTarget = target;

        TraceLogSetNewTarget(target);
    }

    public override void Init()
    {

    }

    private static void TraceLogSetNewTarget(SimplePlayer target)
    {
        // A null target gets its own log entry, so no fields are read from it.
        if (target != null)
        {
            JellyServiceLocator.TraceLogManager.WriteEntry(string.Format("Change target: FBID: {0},     Name: {1},    Type: {2}", target.FBID, target.Name, target.PlayerType), TRACE_LOG_NAME);
        }
        else
        {
            JellyServiceLocator.TraceLogManager.WriteEntry("Change target: NULL target!", TRACE_LOG_NAME);
        }
    }
}
