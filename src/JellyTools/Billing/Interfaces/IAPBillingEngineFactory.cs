using JellyTools.Billing.Engines.DisabledEngine;
using JellyTools.Billing.Engines.EditorEngine;
using JellyTools.Billing.Engines.Interfaces;
using JellyTools.Billing.Engines.NativeStoreEngine;
using UnityEngine;

namespace JellyTools.Billing.Interfaces
{
    /// <summary>
    ///     Picks the billing engine of the platform the game runs on: the editor's fake store in the editor,
    ///     none on the web build, else the platform's app store.
    /// </summary>
    public class IAPBillingEngineFactory
    {
        public IBillingEngine CreatePlatformBillingEngine()
        {
            if (Application.isEditor)
            {
                return new EditorBillingEngine();
            }

            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                return new DisabledBillingEngine();
            }

            return new NativeStoreBillingEngine();
        }
    }
}
