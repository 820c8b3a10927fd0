// Stand-in for Unity's engine API: UnityEngine.Networking.UnityWebRequest (+ handlers), WWW and WWWForm, doing real
// HTTP through System.Net.Http. While a request is in flight the stand-in player loop waits for it at the start of a
// frame (up to Engine.NetworkWaitSeconds of real time), so virtual time does not run out before a reply can come.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // The shared HttpClient and one request's round trip.
    internal static class Http
    {
        internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };

        internal class Result
        {
            public long code;
            public byte[] body = new byte[0];
            public string error;
            public Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        }

        internal static async Task<Result> Send(string method, string url, byte[] body, Dictionary<string, string> headers, int timeoutSeconds)
        {
            var result = new Result();
            try
            {
                var msg = new HttpRequestMessage(new HttpMethod(method), url);
                string contentType = null;
                if (body != null)
                {
                    msg.Content = new ByteArrayContent(body);
                }
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
                    if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                        msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                if (msg.Content != null)
                    msg.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                using (var cts = new System.Threading.CancellationTokenSource(timeoutSeconds > 0 ? TimeSpan.FromSeconds(timeoutSeconds) : TimeSpan.FromSeconds(100)))
                using (var response = await Client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                {
                    result.code = (long)response.StatusCode;
                    result.body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    foreach (var h in response.Headers.Concat(response.Content.Headers)) result.headers[h.Key] = string.Join(", ", h.Value);
                    if (result.code >= 400) result.error = "HTTP/1.1 " + result.code + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                result.code = 0;
                result.error = e is TaskCanceledException || e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host (" + e.GetBaseException().Message + ")";
            }
            return result;
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;

        public byte[] data { get { return received; } }
        public string text { get { return received == null ? null : Encoding.UTF8.GetString(received); } }
        public bool isDone { get; internal set; }
        internal virtual void Receive(byte[] body) { received = body; isDone = true; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D tex;
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable flag is ignored; in Unity it decides whether the texture's pixels can be
        /// read from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }

        public Texture2D texture
        {
            get
            {
                if (tex == null && received != null)
                {
                    tex = new Texture2D(2, 2);
                    tex.LoadImage(received);
                }
                return tex;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www) { return ((DownloadHandlerTexture)www.downloadHandler).texture; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbDELETE = "DELETE";

        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
        Task<Http.Result> task;
        Http.Result finished;
        UnityWebRequestAsyncOperation operation;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; method = kHttpVerbGET; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(WWWTranscoder(postData))));
            r.uploadHandler.contentType = "application/x-www-form-urlencoded";
            return r;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), new UploadHandlerRaw(formData.data));
            foreach (var h in formData.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }

        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            var form = new WWWForm();
            foreach (var kv in formFields) form.AddField(kv.Key, kv.Value);
            return Post(uri, form);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData) { return Put(uri, Encoding.UTF8.GetBytes(bodyData)); }
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE); }
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerTexture(), null); }

        /// <summary>
        /// The post string goes out exactly as given, while Unity's Post(string) URL-encodes it
        /// first.
        /// </summary>
        static string WWWTranscoder(string s) { return s; }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }

        /// <summary>
        /// Any header name is stored, and a change after sending has no effect, while Unity throws
        /// for invalid names and for any change once the request is sent.
        /// </summary>
        public void SetRequestHeader(string name, string value) { requestHeaders[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Sending twice returns the first operation here, while Unity throws
            // InvalidOperationException because the request was already sent.
            if (operation != null) return operation;
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            var headers = new Dictionary<string, string>(requestHeaders);
            byte[] body = uploadHandler == null ? null : uploadHandler.data;
            if (uploadHandler != null && uploadHandler.contentType != null && !headers.ContainsKey("Content-Type")) headers["Content-Type"] = uploadHandler.contentType;
            task = Http.Send(method, url, body, headers, timeout);
            StandIn.Engine.TrackRequest(this);
            return operation;
        }

        public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

        internal void WaitForReply(TimeSpan max)
        {
            if (task != null && !task.IsCompleted) task.Wait(max);
        }

        // Moves a finished reply into the request; called by the player loop at the start of each frame, as Unity hands a
        // reply over in its player loop: a request is never done within the frame that sent it.
        internal bool Deliver()
        {
            if (finished != null) return true;
            if (task == null || !task.IsCompleted) return false;
            finished = task.Result;
            if (downloadHandler != null) downloadHandler.Receive(finished.body);
            operation.Complete();
            return true;
        }

        bool Poll() { return finished != null; }

        public bool isDone { get { return Poll(); } }
        public bool isNetworkError { get { return Poll() && finished.code == 0 && finished.error != null; } }
        public bool isHttpError { get { return Poll() && finished.code >= 400; } }
        public string error { get { return Poll() ? finished.error : null; } }
        public long responseCode { get { return Poll() ? finished.code : 0; } }
        /// <summary>
        /// Progress jumps from 0 to 1 when the reply is delivered, while Unity reports partial
        /// values during the download.
        /// </summary>
        public float downloadProgress { get { return Poll() ? 1f : 0f; } }
        /// <summary>
        /// Reports 1 as soon as the request is sent, before any bytes go out, while Unity reports
        /// upload progress as it happens.
        /// </summary>
        public float uploadProgress { get { return task == null ? 0f : 1f; } }
        public Result result
        {
            get
            {
                if (!Poll()) return Result.InProgress;
                if (finished.code == 0) return Result.ConnectionError;
                return finished.code >= 400 ? Result.ProtocolError : Result.Success;
            }
        }
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> fields = new List<KeyValuePair<string, byte[]>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, Encoding.UTF8.GetBytes(value ?? ""))); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
        /// <summary>
        /// The file name is dropped; Unity sends it in the multipart part header, and the overload
        /// below drops the MIME type the same way.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }

        public Dictionary<string, string> headers
        {
            // Always form-urlencoded here; Unity switches to multipart/form-data once binary data
            // is added, while this form percent-encodes binary bytes read back as UTF-8 text.
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public byte[] data
        {
            get
            {
                var s = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(f.Value))));
                return Encoding.UTF8.GetBytes(s);
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url) : this(url, (byte[])null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            request = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData));
            if (postData != null) request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            if (headers != null) foreach (var h in headers) request.SetRequestHeader(h.Key, h.Value);
            request.SendWebRequest();
        }

        public string url { get; private set; }
        public bool isDone { get { return request.isDone; } }
        public float progress { get { return request.downloadProgress; } }
        public float uploadProgress { get { return request.uploadProgress; } }
        public override bool keepWaiting { get { return !request.isDone; } }

        public string error { get { return request.isDone ? request.error : null; } }
        public byte[] bytes { get { return request.isDone ? request.downloadHandler.data ?? new byte[0] : new byte[0]; } }
        public string text { get { return request.isDone ? request.downloadHandler.text ?? "" : ""; } }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string EscapeURL(string s) { return UnityWebRequest.EscapeURL(s); }
        public static string UnEscapeURL(string s) { return UnityWebRequest.UnEscapeURL(s); }

        public void Dispose() { request.Dispose(); }
    }
}
