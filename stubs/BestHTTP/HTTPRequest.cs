// Stand-in for the BestHTTP package: HTTPRequest, HTTPResponse, HTTPMethods and
// OnRequestFinishedDelegate. Send does the real request with System.Net.Http.HttpClient; the finished
// request is handed to its Callback on the game's main thread, in the frame loop (Update of a hidden
// object kept across scene loads), with a null response when the request failed.
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods { Get }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPRequest
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        public Uri Uri { get; private set; }
        public HTTPMethods MethodType { get; set; }
        /// <summary>Held only: the stand-in keeps no response cache.</summary>
        public bool DisableCache { get; set; }
        public bool IsKeepAlive { get; set; } = true;
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(60);
        public OnRequestFinishedDelegate Callback { get; set; }

        public HTTPRequest(Uri uri) { Uri = uri; }

        /// <summary>Starts the request; the answer comes back through Callback in a later frame.</summary>
        public HTTPRequest Send()
        {
            HTTPMainThread main = HTTPMainThread.Get();
            var message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
            message.Headers.ConnectionClose = !IsKeepAlive;
            var cancel = new CancellationTokenSource(Timeout);
            s_client.SendAsync(message, cancel.Token).ContinueWith(sent =>
            {
                HTTPResponse response = null;
                try
                {
                    HttpResponseMessage answer = sent.Result;
                    response = new HTTPResponse((int)answer.StatusCode, answer.Content.ReadAsByteArrayAsync(cancel.Token).Result);
                }
                catch (Exception e) { Debug.LogError("HTTPRequest " + Uri + " failed: " + (e.InnerException ?? e).Message); }
                cancel.Dispose();
                main.m_finished.Enqueue(() => { if (Callback != null) Callback(this, response); });
            });
            return this;
        }
    }

    public class HTTPResponse
    {
        public int StatusCode { get; private set; }
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
        public byte[] Data { get; private set; }
        public string DataAsText { get { return Encoding.UTF8.GetString(Data); } }

        internal HTTPResponse(int statusCode, byte[] data) { StatusCode = statusCode; Data = data; }
    }

    /// <summary>The hidden object whose Update hands finished requests to their callbacks. Created on
    /// first use and kept across scene loads; made anew after the engine has destroyed it.</summary>
    class HTTPMainThread : MonoBehaviour
    {
        static HTTPMainThread s_instance;
        internal readonly ConcurrentQueue<Action> m_finished = new ConcurrentQueue<Action>();

        internal static HTTPMainThread Get()
        {
            if (!s_instance)
            {
                s_instance = new GameObject("BestHTTP").AddComponent<HTTPMainThread>();
                DontDestroyOnLoad(s_instance);
            }
            return s_instance;
        }

        void Update()
        {
            Action done;
            while (m_finished.TryDequeue(out done))
            {
                try { done(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
