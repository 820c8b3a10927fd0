namespace PirateKings.Input
{
    /// <summary>
    /// A lock handed out by ILegacyInputManager.LockInput; the holder gives it back to UnlockInput.
    /// </summary>
    public class InputLockObject
    {
        public InputLockRequest Request { get; private set; }

        public InputLockObject(InputLockRequest request)
        {
            Request = request;
        }

        public override string ToString()
        {
            return Request.ToString();
        }
    }
}
