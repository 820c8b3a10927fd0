namespace Assets.Scripts.Web_Service
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
	using JellyTools.Extensions;
	using PirateKings;
	using PirateKings.Framework.Services;
	using PirateKings.Web_Service;
	using UnityEngine;
	using PirateKings.Assets.Scripts.Debug;

	/// <summary>
	/// A base class for server communication.
	/// </summary>
	public abstract class ServerCommunicator : IDisposable
	{
        #region Members

        // True if an HTTP call is in progress.
        protected bool _isCalling;

        // Next time to allow retry.
        protected float _nextRetryMinTime;

		// API way to store the currently executed comm command.
		protected object _currentCommand;

        // The (predefined) amount of retries.
        protected int MaxTimeoutRetries;

        // Holding current function name
        protected string CurrentFunctionName;

        // Address of the server
        private readonly string ServerBaseAddress;

        // Minimum delay in sec between failed retries.
        // Protected to enable overriding.
        protected float RetryMinDelay;

        // This is the delay (in sec.) that the system waits before timing out the request to the server
        protected float RequestTimeout;

        // Utility used for debugging so that we rehearse connection failures
		public bool SimulateFailure = false;

        // Utility used for debugging so that we rehearse connection timeouts
		public bool SimulateTimeout = false;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a timed-out attempt or an unparsable response, once the retry has already
        /// been started.
        /// </summary>
        public event Action OnTimeout;
		public event Action OnCompleteConnectionFailure;
		public event Action OnOutOfSync;

		#endregion

		/// <summary>
		/// Subclasses cannot invoke the event directly, so this wrapper raises OnOutOfSync for
		/// them.
		/// </summary>
		protected void OutOfSyncSafeInvoke()
		{
			OnOutOfSync.SafeInvoke();
		}
		
        #region Properties

        // Return current _isCalling value.
		public bool IsCallingWebService
		{
			get { return _isCalling; }
		}

        #endregion

        #region Ctor

        /// <summary>
        /// Base class for server communication.
        /// </summary>
        /// <param name="maxTimeoutRetries">The amount of times to retry when there are timeout problems.</param>
        /// <param name="serverBaseAddress">Base address for the server.</param>
        protected ServerCommunicator(int maxTimeoutRetries, string serverBaseAddress, float retryMinDelay, float requestTimeout)
        {
            MaxTimeoutRetries = maxTimeoutRetries;
            ServerBaseAddress = serverBaseAddress;
            RetryMinDelay = retryMinDelay;
            RequestTimeout = requestTimeout;
        }

        #endregion

        #region Coroutines

        /// <summary>
        /// Make a web service call with a custom timeout.
        /// </summary>
        public IEnumerator WebServiceCallWithCustomTimeout<T>(string functionName, byte[] postData, List<Action<T>> callbacks, int retryCount, int customTimeout, params string[] parameters) where T : BaseServerResponse, new()
        {
            // Wait while the current comm operation is in progress before replacing the _currentCommand member.
            while (IsCallingWebService)
            {
                // Only one command can be in flight, because _currentCommand is shared, so this
                // waits one frame at a time until the previous call clears the busy flag.
                yield return new WaitForEndOfFrame();
            }

            // Prepare information and set it into a member known to the API.
            _currentCommand = new WebCommand<T>(functionName, postData, parameters, callbacks, retryCount, customTimeout);
            WebCommand<T> command = (WebCommand<T>)_currentCommand;
            string url = BuildURL(command.FunctionName, ServerBaseAddress, command.Parameters);

            // Attempts are numbered from 0. The inner coroutine reads the command back from
            // _currentCommand.
            yield return CoroutineService.StartCoroutine(WebServiceCall<T>(0, url));
        }

		/// <summary>
		/// A positive delay waits first. The forwarded timeout of 0 makes the call use
		/// RequestTimeout.
		/// </summary>
		public virtual IEnumerator WebServiceCallWithDelay<T>(string functionName, byte[] postData, List<Action<T>> callbacks, int retryCount, float delayAmount, params string[] parameters) where T : BaseServerResponse, new()
		{
			if (delayAmount > 0)
			{
				yield return new WaitForSeconds(delayAmount);
			}
			yield return CoroutineService.StartCoroutine(WebServiceCall(functionName, postData, callbacks, retryCount, 0, parameters));
		}

		/// <summary>
        /// Makes a web service call using WWW.
        /// </summary> 
        public virtual IEnumerator WebServiceCall<T>(string functionName, byte[] postData, List<Action<T>> callbacks, int retriesCount, float timeoutDelay = 0f, params string[] parameters) where T : BaseServerResponse, new()
        {
            // Wait while the current comm operation is in progress before replacing the _currentCommand member.
            while (IsCallingWebService)
            {
                yield return null;
            }

            // Set here and in the base-address overload before the command is replaced.
            CurrentFunctionName = functionName;

            // Prepare information and set it into a member known to the API.
            _currentCommand = new WebCommand<T>(functionName, postData, parameters, callbacks, retriesCount, timeoutDelay);
            WebCommand<T> command = (WebCommand<T>)_currentCommand;
            string url = BuildURL(command.FunctionName, ServerBaseAddress, command.Parameters);

            yield return CoroutineService.StartCoroutine(WebServiceCall<T>(0, url));
        }

        /// <summary>
        /// Same as the overload above, but builds the URL from the given address instead of
        /// ServerBaseAddress.
        /// </summary>
        public IEnumerator WebServiceCall<T>(string functionName, string baseServerAddress, byte[] postData, List<Action<T>> callbacks, int retriesCount, float timeoutDelay = 0f, params string[] parameters) where T : BaseServerResponse, new()
        {
            while (IsCallingWebService)
            {
                yield return null;
            }

            CurrentFunctionName = functionName;

            // Prepare information and set it into a member known to the API.
            _currentCommand = new WebCommand<T>(functionName, postData, parameters, callbacks, retriesCount, timeoutDelay);
            WebCommand<T> command = (WebCommand<T>)_currentCommand;
            string url = BuildURL(command.FunctionName, baseServerAddress, command.Parameters);

            yield return CoroutineService.StartCoroutine(WebServiceCall<T>(0, url));
        }

		/// <summary>
		/// Runs one attempt of the current command. _currentCommand must hold a WebCommand&lt;T&gt;
		/// with the same T, or the cast throws.
		/// </summary>
		protected IEnumerator WebServiceCall<T>(int currentRetryNumber, string url) where T : BaseServerResponse, new()
		{
			WebCommand<T> command = (WebCommand<T>)_currentCommand;

			// Take retries count
			int retriesCountToDo = MaxTimeoutRetries;
			// A null or non-positive RetriesCount falls back to MaxTimeoutRetries. With
			// RetriesCount 3, attempts 0, 1 and 2 run, and attempt 3 fails the command.
			if(command.RetriesCount != null && command.RetriesCount > 0)
			{
				retriesCountToDo = Math.Max(1, (int)command.RetriesCount);
			}

			// Take request timeout
			float retryMinDelay = (command.TimeoutDelay != null && command.TimeoutDelay > 0) ? (float)command.TimeoutDelay : RequestTimeout;

			// Has some problem caused to more tries than allowed? Let's do some error handling.
			if (currentRetryNumber >= retriesCountToDo)
			{
				// Out of attempts: callbacks receive a result flagged IsConnectionFailure instead
				// of a response.
				ConnectionFailure(command.Callbacks);
				yield break;
			}

			// Serve the current request.
			_isCalling = true;

			// Determine the next time allowed.
			_nextRetryMinTime = Time.time + RetryMinDelay;

			// The request starts when the communicator is created. Subclasses choose the transport
			// through the override.
			ICommunicationBus www = CreateCommunicator<T>(url, command);

			Debugger.Log(string.Format("{1} Wait for WWW ({0})", www.Url, DateTime.Now.ToString("T")),
						 Debugger.LogLevelType.Log);


			// The deadline is per attempt. With Time.time 100 and a timeout of 10, this attempt
			// gives up at 110.
			float timeout = Time.time + retryMinDelay;
			// The loop ends on completion or on the first non-empty error.
			while (!www.IsDone && string.IsNullOrEmpty(www.Error))
			{
				if (Time.time >= timeout)
				{
					// Connection timeout, retry
					SimulateTimeout = false;

					Debugger.Log(string.Format("{0} WWW timeout", DateTime.Now.ToString("T")),
								 Debugger.LogLevelType.Log);
					// The busy flag is cleared before the retry is started.
					EndWebServiceCall();
					// The retry is started but not awaited, so this coroutine ends right away. The
					// retry receives the computed count and asks for a delay first.
					CoroutineService.StartCoroutine(RequestRetry<T>(currentRetryNumber + 1, url, false, retriesCountToDo, true));

					OnTimeout.SafeInvoke();

					yield break;
				}

				yield return null;
			}


			// An error does not retry. It goes straight to the full connection failure path.
			if (!string.IsNullOrEmpty(www.Error))
			{
				// Connection failure
				Debugger.Log("WWW error - retrying: " + url + ": " + www.Error, Debugger.LogLevelType.Error);

				PirateKings.Assets.Scripts.Debug.CrashlyticsCustomLogs.CrashlyticsCustomLogsManager.LogConnectionFailure(
					command.FunctionName, 
					command.RetriesCount.GetValueOrDefault(), 
					command.TimeoutDelay.GetValueOrDefault());

				ConnectionFailure(command.Callbacks);
				yield break;
			}
			// ICommunicationBus uses Text to return the string value of the contacted website
			T result = null;

			{
				Debugger.Log("WWW returned " + www.Url, Debugger.LogLevelType.Log);

				// Without callbacks the response is neither parsed nor processed.
				if (command.Callbacks != null && command.Callbacks.Count > 0)
				{
					string responseText = GetResponseText(www);
					// result stays null unless the loader hands an object to the callback.
					yield return CoroutineService.StartCoroutine(JsonUtil.LoadJsonData<T>(responseText, r => result = r));

					// An unparsable response is handled like a timeout: retry, then OnTimeout.
					if (result == null)
					{
						EndWebServiceCall();
						CoroutineService.StartCoroutine(RequestRetry<T>(currentRetryNumber + 1, url, false, retriesCountToDo, true));

						if (OnTimeout != null)
						{
							OnTimeout();
						}

						yield break;
					}

					// Attempt to process incoming data (to updating player)
					if (AttemptProcessResponse(result))
					{
						// Callbacks run only when the subclass accepted the response. Null entries
						// are skipped.
						for (int i = 0; i < command.Callbacks.Count; i++)
						{
							Action<T> resultCallback = command.Callbacks[i];
							if (resultCallback != null)
								resultCallback(result);
						}					
					}
				}
			}
			// Wrap up this communication usage.
			EndWebServiceCall();
		}

        /// <summary>
        /// Override to supply another transport. The default builds a WSCommunicator with the
        /// command's post data.
        /// </summary>
        protected virtual ICommunicationBus CreateCommunicator<T>(string url, WebCommand<T> command) where T : BaseServerResponse, new()
        {
            return new WSCommunicator(url, command.PostData, 10f);
        }

        protected virtual string GetResponseText(ICommunicationBus communicator)
        {
            return communicator.Text;
        }

		#endregion

		#region API (or For inheriting custom servers)

		protected abstract bool AttemptProcessResponse(BaseServerResponse result);

		protected void EndWebServiceCall()
		{
			_isCalling = false;
		}

		/// <summary>
		/// Clears the busy flag and the stored command before any callback runs, so a callback can
		/// start a new call.
		/// </summary>
		protected void ConnectionFailure<T>(List<Action<T>> callbacks) where T : BaseServerResponse, new()
		{
			_isCalling = false;
			EndWebServiceCall();

			OnCompleteConnectionFailure.SafeInvoke();
            _currentCommand = null; // We don't need to save a communication that we can't handle

			if (callbacks != null)
			{
                // One shared result instance is passed to every callback.
                T result = new T();
                result.IsConnectionFailure = true;

                foreach (Action<T> resultCallback in callbacks)
                {
                    resultCallback(result);
                }
			}
		}

        /// <summary>
        /// Builds a URL for a web service with proper preventative caching measures.
        /// </summary>
        /// <param name="functionName">Function name that sets the service to invoke.</param>
        /// <param name="parameters">Aditional parameters for the service or null. Each param will be appended to the URL as a path segment.</param>
        protected string BuildURL(string functionName, string baseAddress, params string[] parameters)
        {
            // With parameters "a" and "b" this gives "{base}/{function}/a/b". With no parameters
            // it gives "{base}/{function}/".
            StringBuilder sb = new StringBuilder(string.Format("{0}/{1}", baseAddress, functionName));
            if (parameters != null && parameters.Length > 0)
            {
                foreach (string param in parameters)
                {
                    sb.AppendFormat("/{0}", param);
                }
            }
            else
            {
                sb.Append("/");
            }
			
			// The query is the current time as an OLE Automation date, so each URL differs from
			// the last.
			sb.AppendFormat("?{0}", DateTime.Now.ToOADate()); // This will prevent the web browsers from caching
			
            // Replace space char with the literal expected sequence
            var uri = new Uri(sb.ToString());
            // AbsoluteUri percent-escapes characters such as spaces, for example " " becomes
            // "%20". The Uri constructor throws if the string is not an absolute URI.
            return uri.AbsoluteUri;
        }

		/// <summary>
		/// Subclasses decide how a failed attempt is re-run, and with what delay and count.
		/// </summary>
		protected abstract IEnumerator RequestRetry<T>(int retryCount, string url, bool takeDefaultRetryCount = true,
													   int actualRetryCount = 1, bool doRetryDelayBefore = false) where T : BaseServerResponse, new();

		#endregion

		/// <summary>
		/// Must be injected before any call, since every coroutine is started through it.
		/// </summary>
		[Inject]
		public ICoroutineService CoroutineService { get; set; }

        #region Enter our personal time machine - IDisposable...

        /// <summary>
        /// Implements IDisposable; there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// Handy for saving current command that's being handled.
        /// </summary>
        protected class WebCommand<T> where T : BaseServerResponse
        {
            /// <summary>
            /// A null retries count or timeout means the class-wide defaults are used.
            /// </summary>
            public WebCommand(
                string functionName, 
                byte[] postData, 
                string[] parameters, 
                List<Action<T>> callbacks, 
                int? retriesCount = null, 
                float? timeoutDelay = null)
            {
                FunctionName = functionName;
                PostData = postData;
                Parameters = parameters;
                Callbacks = callbacks;
                RetriesCount = retriesCount;
                TimeoutDelay = timeoutDelay;
            }

            public List<Action<T>> Callbacks { get; private set; }
            public string FunctionName { get; private set; }
            public string[] Parameters { get; private set; }
            public byte[] PostData { get; private set; }
            public int? RetriesCount { get; private set; }
            public float? TimeoutDelay { get; private set; }
        }
        
        #endregion
	}
}
