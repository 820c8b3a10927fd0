namespace Assets.Scripts.Web_Service
{
    using UnityEngine.Networking;

    /// <summary>
    /// Posts a request to the web service with a UnityWebRequest and exposes its progress for
    /// polling from a coroutine.
    /// </summary>
    public class WSCommunicator : ICommunicationBus
    {
        #region Members

        private readonly UnityWebRequest _request;

        #endregion

        #region Ctor

        /// <summary>
        /// Starts the request right away.
        /// </summary>
        /// <param name="url">Full address of the web service function.</param>
        /// <param name="postData">Body of the request (JSON); a GET is made when null.</param>
        /// <param name="timeout">Seconds after which the request is abandoned with an error.</param>
        public WSCommunicator(string url, byte[] postData, float timeout)
        {
            Url = url;

            if (postData != null)
            {
                _request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(postData));
                _request.SetRequestHeader("Content-Type", "application/json");
            }
            else
            {
                _request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbGET, new DownloadHandlerBuffer(), null);
            }

            _request.timeout = (int)timeout;
            _request.SendWebRequest();
        }

        #endregion

        #region ICommunicationBus

        public string Url { get; private set; }

        public bool IsDone
        {
            get { return _request.isDone; }
        }

        public string Error
        {
            get { return _request.error; }
        }

        public string Text
        {
            get { return _request.downloadHandler.text; }
        }

        #endregion
    }
}
