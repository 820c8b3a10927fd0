namespace Assets.Scripts.Web_Service
{
    using System.Collections;
    using UnityEngine;

    /// <summary>
    /// A server communicator that retries a failed call after a minimal delay, and stops the game
    /// when the player's state on the client is no longer in sync with the server.
    /// </summary>
    public class SimpleRetryCommunicator : ServerCommunicator
    {
        #region Members

        // The cache index of the player state last received from the server; -1 before the first one.
        private int _lastCacheIndex = -1;

        #endregion

        #region Ctor

        /// <param name="maxTimeoutRetries">The amount of times to try a call before giving up.</param>
        /// <param name="serverBaseAddress">Base address for the server.</param>
        /// <param name="retryMinDelay">Minimum delay in seconds between two tries of a call.</param>
        /// <param name="requestTimeout">Seconds to wait for an answer before trying again.</param>
        public SimpleRetryCommunicator(int maxTimeoutRetries, string serverBaseAddress, float retryMinDelay, float requestTimeout)
            : base(maxTimeoutRetries, serverBaseAddress, retryMinDelay, requestTimeout)
        {
        }

        #endregion

        #region ServerCommunicator

        /// <summary>
        /// Checks that the player state in the response follows the one received before: the server
        /// raises the player's cache index by one on every change it makes. A login starts a new sequence.
        /// </summary>
        /// <returns>False (and raises the out of sync event) if a change was missed or doubled.</returns>
        protected override bool AttemptProcessResponse(BaseServerResponse result)
        {
            if (result == null || result.PlayerState == null)
            {
                return true;
            }

            int cacheIndex = result.PlayerState.CacheIndex;

            if (!(result is LoginResponse) && _lastCacheIndex >= 0)
            {
                int expectedCacheIndex = result.DidIncrementCacheIndex ? _lastCacheIndex + 1 : _lastCacheIndex;
                if (cacheIndex != expectedCacheIndex)
                {
                    Debugger.Log(string.Format("Out of sync with the server on {0}: cache index {1}, expected {2}",
                                               CurrentFunctionName, cacheIndex, expectedCacheIndex),
                                 Debugger.LogLevelType.Error);
                    _lastCacheIndex = -1;
                    OutOfSyncSafeInvoke();
                    return false;
                }
            }

            _lastCacheIndex = cacheIndex;
            return true;
        }

        /// <summary>
        /// Tries the current call again, once the minimal delay since the previous try has passed.
        /// </summary>
        protected override IEnumerator RequestRetry<T>(int retryCount, string url, bool takeDefaultRetryCount = true,
                                                       int actualRetryCount = 1, bool doRetryDelayBefore = false)
        {
            // Keep the line: no other call may start between the tries of this one.
            object command = _currentCommand;
            _isCalling = true;

            Debugger.Log(string.Format("Retrying {0} ({1}/{2})", url, retryCount, takeDefaultRetryCount ? MaxTimeoutRetries : actualRetryCount),
                         Debugger.LogLevelType.Warn);

            if (doRetryDelayBefore)
            {
                while (Time.time < _nextRetryMinTime)
                {
                    yield return null;
                }
            }

            _currentCommand = command;
            yield return CoroutineService.StartCoroutine(WebServiceCall<T>(retryCount, url));
        }

        #endregion
    }
}
