using System;
using System.Collections;

namespace PirateKings.Managers.Network
{
    /// <summary>
    /// Registers the device for push notifications and hands out its token. No push service on this platform:
    /// the token is null (the login sends none).
    /// </summary>
    public static class GCMManager
    {
        public static IEnumerator GetRegistrationId(Action<string> callback)
        {
            yield return null;

            string registrationId = null;
            Debugger.Log("GCMManager: no push notification service, no device token");

            if (callback != null)
            {
                callback(registrationId);
            }
        }
    }
}
