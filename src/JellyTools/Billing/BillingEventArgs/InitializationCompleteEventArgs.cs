/*
 * Carries the outcome of a billing engine or manager initialization, a success flag and an error
 * message, to the init callback.
 */
namespace JellyTools.Billing.BillingEventArgs
{
    /// <summary>
    ///     The result of a billing engine / manager initialization.
    /// </summary>
    public class InitializationCompleteEventArgs
    {
        public InitializationCompleteEventArgs(bool isInitializedSuccessfully, string initializationErrorMessage)
        {
            IsInitializedSuccessfully = isInitializedSuccessfully;
            InitializationErrorMessage = initializationErrorMessage;
        }

        public bool IsInitializedSuccessfully { get; private set; }
        public string InitializationErrorMessage { get; private set; }

        /// <summary>
        /// The message is printed as given, so a successful init with an empty error ends the
        /// string with "Error: " and nothing after it.
        /// </summary>
        public override string ToString()
        {
            return string.Format("[InitializationCompleteEventArgs] IsInitializedSuccessfully: {0}, Error: {1}", IsInitializedSuccessfully, InitializationErrorMessage);
        }
    }
}
