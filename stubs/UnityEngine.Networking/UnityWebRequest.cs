// Stand-in for Unity's UnityWebRequest: a real HTTP request (System.Net.Http) on a background task; GAME_HOSTS maps host names onto this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get { return webRequest.isDone; } }
        public override float progress { get { return isDone ? 1f : 0f; } }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
        internal byte[] body;
        Task _task;
        bool _mapped, _settled;
        volatile bool _done;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; } = "GET";
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }

        public bool isDone
        {
            get
            {
                // Unlike Unity, where isDone never blocks, the first poll of a request redirected
                // by GAME_HOSTS waits up to five seconds for it to finish.
                if (!_done && _mapped && !_settled && _task != null) { _settled = true; _task.Wait(5000); }
                return _done;
            }
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }

        public static UnityWebRequest Post(string uri, WWWForm form)
        {
            UnityWebRequest r = new UnityWebRequest(uri, "POST") { body = form.data };
            foreach (KeyValuePair<string, string> h in form.headers) r.SetRequestHeader(h.Key, h.Value);
            return r;
        }

        public void SetRequestHeader(string name, string value) { _headers[name] = value; }

        public AsyncOperation Send() { return SendWebRequest(); }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call returns a new operation for the same request without sending it again;
            // Unity throws when a request is sent twice.
            if (_task == null)
            {
                string target = GameHosts.Map(url, out _mapped);
                _task = Task.Run(() => Run(target));
            }
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        /// <summary>
        /// Does nothing, and a running task is left to finish; Unity's Dispose releases the
        /// request's resources.
        /// </summary>
        public void Dispose() { }

        async Task Run(string target)
        {
            try
            {
                using (HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), target))
                using (CancellationTokenSource cts = timeout > 0 ? new CancellationTokenSource(timeout * 1000) : new CancellationTokenSource())
                {
                    if (body != null) msg.Content = new ByteArrayContent(body);
                    foreach (KeyValuePair<string, string> h in _headers)
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                            msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage resp = await Client.SendAsync(msg, cts.Token).ConfigureAwait(false))
                    {
                        responseCode = (long)resp.StatusCode;
                        byte[] bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (downloadHandler != null) downloadHandler.data = bytes;
                        if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = Describe(e);
            }
            finally { _done = true; }
        }

        static string Describe(Exception e)
        {
            if (e is OperationCanceledException) return "Request timeout";
            for (Exception x = e; x != null; x = x.InnerException)
            {
                SocketException s = x as SocketException;
                if (s == null) continue;
                if (s.SocketErrorCode == SocketError.HostNotFound || s.SocketErrorCode == SocketError.TryAgain || s.SocketErrorCode == SocketError.NoData)
                    return "Cannot resolve destination host";
                return "Cannot connect to destination host";
            }
            return e.GetBaseException().Message;
        }
    }

    static class GameHosts
    {
        internal static string Map(string url, out bool mapped)
        {
            mapped = false;
            Uri uri;
            string setting = Environment.GetEnvironmentVariable("GAME_HOSTS");
            if (string.IsNullOrEmpty(setting) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) return url;
            foreach (string entry in setting.Split(','))
            {
                string[] pair = entry.Split('=');
                if (pair.Length == 2 && string.Equals(pair[0].Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                {
                    mapped = true;
                    return "http://" + pair[1].Trim() + uri.PathAndQuery;
                }
            }
            return url;
        }
    }
}
