/*
 * Initializes the billing manager with the platform billing engine and retries on failure. If
 * billing is already initialized, Execute returns without retaining the command. Otherwise the
 * command stays retained until a callback reports success, which calls Release, or the retries run
 * out, which calls Fail.
 */
using JellyTools.Billing.BillingEventArgs;
using JellyTools.Billing.Interfaces;
using strange.extensions.command.impl;

namespace PirateKings.Assets.Scripts.Framework.Commands.Billing
{
    public class InitBillingCommand : Command
    {
        /// <summary>
        /// Counts retries after the first attempt: failures move _currentRetry 0→1→2→3 over
        /// attempts one to three. The fourth failure finds 3, which is not below 3, and fails the
        /// command, so there are four attempts in all.
        /// </summary>
        private const int INIT_RETRIES_COUNT = 3;
        
        [Inject]
        public IBillingManager BillingManager { get; set; }
        
        private int _currentRetry;
        
        public InitBillingCommand()
        {
            
        }

        public override void Execute()
        {
            if (BillingManager.IsBillingInitialized)
            {
                return;
            }
            
            Retain();
            Initialize();
        }

        private void Initialize()
        {
            // A new factory and platform engine are created on every attempt, including retries.
            IAPBillingEngineFactory billingEngineFactory = new IAPBillingEngineFactory();
            BillingManager.Initialize(initalizeCompleteArgs =>
            {
                if (!initalizeCompleteArgs.IsInitializedSuccessfully)
                {
                    Debugger.Log(initalizeCompleteArgs.InitializationErrorMessage, Debugger.LogLevelType.Error);
                }

                BillingInitializationCallback(initalizeCompleteArgs);
            }, billingEngineFactory.CreatePlatformBillingEngine());
        }
        
        private void BillingInitializationCallback(InitializationCompleteEventArgs initializationCompleteEventArgs)
        {
            if (initializationCompleteEventArgs.IsInitializedSuccessfully)
            {
                Release();
                return;
            }

            if (!initializationCompleteEventArgs.IsInitializedSuccessfully && _currentRetry < INIT_RETRIES_COUNT)
            {
                _currentRetry++;
                Initialize();
                return;
            }
            
            Fail();
        }
    }
}
