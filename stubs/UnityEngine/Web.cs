// Stands in for the Unity engine: WWW and UnityEngine.Networking.UnityWebRequest, doing real HTTP through HttpClient.
// Hosts are rewritten by env UNITY_HOST_MAP ("name=127.0.0.1:8620;other=127.0.0.1:8620"; https becomes http when mapped);
// loopback passes; other outside hosts fail as without network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// A WWW builds and starts its UnityWebRequest at once. SendWebRequest maps the URL and sends
    /// on a pooled task that first waits for the last request to the same host. It then posts
    /// Finish to the engine loop, which fills the result fields and sets isDone last.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest m_Request;
        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Request = new UnityWebRequest(url, postData == null ? "GET" : "POST", new DownloadHandlerBuffer(), postData == null ? null : new UploadHandlerRaw(postData));
            if (postData != null) m_Request.SetRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            if (headers != null) foreach (var kv in headers) m_Request.SetRequestHeader(kv.Key, kv.Value);
            m_Request.SendWebRequest();
        }
        public string url => m_Request.url;
        public bool isDone => m_Request.isDone;
        public override bool keepWaiting => !isDone;
        public string error => m_Request.error;
        public byte[] bytes => isDone ? m_Request.downloadHandler.data ?? new byte[0] : new byte[0];
        public string text => isDone ? m_Request.downloadHandler.text ?? "" : "";
        /// <summary>Header names are matched ignoring case (Unity's WWW gives them upper-cased).</summary>
        public Dictionary<string, string> responseHeaders => new Dictionary<string, string>(m_Request.GetResponseHeaders() ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
        public Texture2D texture { get { var t = new Texture2D(2, 2) { name = url }; t.LoadImage(bytes); return t; } }
        public void Dispose() => m_Request.Dispose();
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public class UploadHandler
    {
        public byte[] data { get; protected set; }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }
        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        static readonly Dictionary<string, Task> s_Connections = new Dictionary<string, Task>();
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> m_ResponseHeaders;

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public Result result { get; private set; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET", new DownloadHandlerBuffer(), null);

        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;
        public Dictionary<string, string> GetResponseHeaders() => m_ResponseHeaders;

        /// <summary>Sends on a worker; the answer lands on the frame loop (isDone), as in Unity.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            var target = MapUrl(url, out var err);
            if (target == null) { Finish(op, 0, null, null, err); return op; }
            var msg = new HttpRequestMessage(new HttpMethod(method), target);
            var body = uploadHandler?.data;
            if (body != null)
            {
                msg.Content = new ByteArrayContent(body);
                var type = m_Headers.TryGetValue("Content-Type", out var ct) ? ct : "application/octet-stream";
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", type);
            }
            foreach (var kv in m_Headers.Where(h => !h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)))
                msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
            // Every request is cancelled after a fixed 100 seconds and reported as a timeout.
            // Unity's timeout defaults to 0, meaning no limit, and this stub has no timeout
            // property to change it.
            var cts = new CancellationTokenSource(TimeSpan.FromSeconds(100));
            // One keep-alive connection per host, as a phone keeps: a request goes once the one before it is answered.
            var answered = new TaskCompletionSource();
            Task previous;
            lock (s_Connections) { s_Connections.TryGetValue(target.Authority, out previous); s_Connections[target.Authority] = answered.Task; }
            Task.Run(async () =>
            {
                try
                {
                    if (previous != null) await previous;
                    using var resp = await s_Client.SendAsync(msg, cts.Token);
                    var data = await resp.Content.ReadAsByteArrayAsync(cts.Token);
                    var headers = resp.Headers.Concat(resp.Content.Headers).ToDictionary(h => h.Key, h => string.Join(", ", h.Value), StringComparer.OrdinalIgnoreCase);
                    int code = (int)resp.StatusCode;
                    Engine.Post(() => Finish(op, code, data, headers, code >= 400 ? $"HTTP/1.1 {code} {resp.ReasonPhrase}" : null));
                }
                catch (Exception e)
                {
                    Engine.Post(() => Finish(op, 0, null, null, e is OperationCanceledException ? "Request timeout" : "Cannot connect to destination host"));
                }
                finally { answered.SetResult(); }
            });
            return op;
        }

        void Finish(UnityWebRequestAsyncOperation op, int code, byte[] data, Dictionary<string, string> headers, string err)
        {
            responseCode = code; m_ResponseHeaders = headers; error = err;
            result = err == null ? Result.Success : code > 0 ? Result.ProtocolError : Result.ConnectionError;
            if (downloadHandler != null) downloadHandler.m_Data = data;
            isDone = true;
            op.Finish();
        }

        /// <summary>The URL after the host map, or null (error set) for an outside host or no network.</summary>
        internal static Uri MapUrl(string url, out string error)
        {
            error = "Cannot resolve destination host";
            if (!Uri.TryCreate(url, UriKind.Absolute, out var u)) { error = "Malformed URL"; return null; }
            if (Application.internetReachability == NetworkReachability.NotReachable) return null;
            foreach (var entry in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = entry.Split('=', 2);
                if (kv.Length != 2 || !(kv[0].Trim().Equals(u.Host, StringComparison.OrdinalIgnoreCase) || kv[0].Trim().Equals(u.Authority, StringComparison.OrdinalIgnoreCase))) continue;
                var hp = kv[1].Trim().Split(':');
                var b = new UriBuilder(u) { Scheme = "http", Host = hp[0], Port = hp.Length > 1 ? int.Parse(hp[1]) : 80 };
                error = null;
                return b.Uri;
            }
            if (u.IsLoopback) { error = null; return u; }
            return null;
        }

        /// <summary>
        /// Empty here, so a running request still completes and calls Finish. In Unity, Dispose
        /// aborts a request still in flight and frees its resources.
        /// </summary>
        public void Dispose() { }
    }
}
