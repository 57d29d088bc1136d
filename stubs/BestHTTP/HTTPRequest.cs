// Stand-in for the BestHTTP engine plug-in (HTTPRequest, HTTPResponse): own replacement on System.Net.Http.
// The request runs on a worker thread; its callback runs on the main thread (UnityEngine.Engine.Post), as in the plug-in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Head, Post, Put, Delete, Patch }

    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        // One client per connect time-out (SocketsHttpHandler.ConnectTimeout is per handler); the overall
        // time-out is a CancellationTokenSource per request.
        static readonly ConcurrentDictionary<TimeSpan, HttpClient> Clients = new ConcurrentDictionary<TimeSpan, HttpClient>();

        readonly OnRequestFinishedDelegate callback;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; private set; }
        public HTTPRequestStates State { get; private set; }
        public byte[] RawData { get; set; }
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(20);
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);

        public HTTPRequest(Uri uri, HTTPMethods method, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = method;
            this.callback = callback;
        }

        public void AddHeader(string name, string value)
        {
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            Task.Run(Run);
            return this;
        }

        async Task Run()
        {
            HTTPRequestStates state;
            HTTPResponse response = null;
            using (var total = new CancellationTokenSource(Timeout))
            {
                try
                {
                    HttpClient client = Clients.GetOrAdd(ConnectTimeout, t => new HttpClient(
                        new SocketsHttpHandler { ConnectTimeout = t }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan });
                    using (HttpRequestMessage msg = BuildMessage())
                    using (HttpResponseMessage reply = await client.SendAsync(msg, total.Token))
                    {
                        byte[] data = await reply.Content.ReadAsByteArrayAsync(total.Token);
                        response = new HTTPResponse(data);
                        state = HTTPRequestStates.Finished;
                    }
                }
                catch (Exception e)
                {
                    // Our own token fired: total time-out; any other cancellation is the handler's connect time-out.
                    state = total.IsCancellationRequested ? HTTPRequestStates.TimedOut
                        : e is OperationCanceledException || e.InnerException is TimeoutException ? HTTPRequestStates.ConnectionTimedOut
                        : HTTPRequestStates.Error;
                }
            }
            // Only the final state reaches the caller and the caught exception is dropped, whereas
            // the plug-in keeps it in the request's Exception property when a request ends in
            // Error.
            UnityEngine.Engine.Post(() =>
            {
                State = state;
                if (callback == null) return;
                try { callback(this, response); }
                catch (Exception e) { Console.WriteLine("BestHTTP: exception in the callback of " + Uri + ": " + e); }
            });
        }

        HttpRequestMessage BuildMessage()
        {
            var method = new HttpMethod(MethodType.ToString().ToUpperInvariant());
            var msg = new HttpRequestMessage(method, UnityEngine.Engine.Redirect(Uri.ToString()));
            if (RawData != null || MethodType == HTTPMethods.Post || MethodType == HTTPMethods.Put || MethodType == HTTPMethods.Patch)
                msg.Content = new ByteArrayContent(RawData ?? new byte[0]);
            foreach (var h in headers)
            {
                if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                {
                    if (msg.Content == null) msg.Content = new ByteArrayContent(new byte[0]);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                else msg.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            return msg;
        }
    }

    public class HTTPResponse
    {
        UnityEngine.Texture2D texture;
        bool textureTried;

        public byte[] Data { get; private set; }
        public string DataAsText { get { return Data == null ? null : Encoding.UTF8.GetString(Data); } }

        /// <summary>The body decoded as a picture, or null when it is empty or not a picture.</summary>
        public UnityEngine.Texture2D DataAsTexture2D
        {
            get
            {
                if (!textureTried && Data != null && Data.Length > 0)
                {
                    textureTried = true;
                    var t = new UnityEngine.Texture2D(0, 0);
                    if (t.LoadImage(Data)) texture = t;
                }
                return texture;
            }
        }

        public HTTPResponse(byte[] data)
        {
            Data = data;
        }
    }
}
