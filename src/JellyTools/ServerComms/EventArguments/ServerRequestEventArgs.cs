/*
 * Describes an outgoing server request by id, URL, body bytes and headers. The properties are set
 * only in the constructor, but the array and dictionary are kept as passed in, so later changes by
 * the caller show through.
 */
using System.Collections.Generic;

namespace JellyTools.ServerComms.EventArguments
{
    public class ServerRequestEventArgs
    {
        public ServerRequestEventArgs(int requestId, string url, byte[] postData, Dictionary<string, string> headers)
        {
            RequestId = requestId;
            Url = url;
            PostData = postData;
            Headers = headers;
        }

        public int RequestId { get; private set; }
        public string Url { get; private set; }
        public byte[] PostData { get; private set; }
        public Dictionary<string, string> Headers { get; private set; }
    }
}
