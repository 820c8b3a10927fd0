/*
 * Holds a request that cannot change once made: the mode that becomes current while it is the
 * newest lock, plus the creator, cause and AllowClearLocks flag, all of which ToString prints for
 * the lock listing.
 */
namespace PirateKings.Input
{
    /// <summary>
    /// What a caller asks of ILegacyInputManager.LockInput: the input mode to hold, who asks and why.
    /// </summary>
    public class InputLockRequest
    {
        public InputMode InputMode { get; private set; }
        public string LockCreator { get; private set; }
        public string LockingCause { get; private set; }
        public bool AllowClearLocks { get; private set; }

        /// <summary>
        /// The three-argument form sets AllowClearLocks to true, and its third argument becomes
        /// LockingCause.
        /// </summary>
        public InputLockRequest(InputMode inputMode, string lockCreator, string actionDescription)
            : this(inputMode, lockCreator, actionDescription, true)
        {
        }

        public InputLockRequest(InputMode inputMode, string lockCreator, string lockingCause, bool allowClearLocks)
        {
            InputMode = inputMode;
            LockCreator = lockCreator;
            LockingCause = lockingCause;
            AllowClearLocks = allowClearLocks;
        }

        /// <summary>
        /// Example: a GuiOnly lock by Shop for opening prints "GuiOnly by Shop (opening), allow
        /// clear: True".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} by {1} ({2}), allow clear: {3}", InputMode, LockCreator, LockingCause, AllowClearLocks);
        }
    }
}
