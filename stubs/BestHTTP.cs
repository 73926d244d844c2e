// Stand-in for the BestHTTP plugin: real HTTP through System.Net.Http, callbacks on the main thread in a frame.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Only Post exists here, while BestHTTP's HTTPMethods also has Get, Put, Delete and other
    /// methods.
    /// </summary>
    public enum HTTPMethods { Post }

    public enum HTTPRequestStates { Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest _request, HTTPResponse _response);

    public class HTTPResponse
    {
        public int StatusCode { get; }
        public string Message { get; }
        public string DataAsText { get; }
        /// <summary>
        /// A 304 answer counts as a failure here, while BestHTTP's IsSuccess also accepts 304.
        /// </summary>
        public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }

        public HTTPResponse(int _statusCode, string _message, string _dataAsText)
        {
            StatusCode = _statusCode;
            Message = _message;
            DataAsText = _dataAsText;
        }
    }

    public class HTTPRequest
    {
        private static readonly HttpClient client = new HttpClient();
        private static HTTPUpdateDelegator delegator;

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; }
        public byte[] RawData;
        public object Tag;
        public HTTPRequestStates State { get; private set; }
        public Exception Exception { get; private set; }
        public HTTPResponse Response { get; private set; }

        private readonly OnRequestFinishedDelegate callback;
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private HTTPUpdateDelegator myDelegator;
        private int isDone;

        public HTTPRequest(Uri _uri, HTTPMethods _methodType, OnRequestFinishedDelegate _callback)
        {
            Uri = _uri;
            MethodType = _methodType;
            callback = _callback;
        }

        public void AddHeader(string _name, string _value)
        {
            headers.Add(new KeyValuePair<string, string>(_name, _value));
        }

        public HTTPRequest Send()
        {
            if (delegator == null)
            {
                delegator = new GameObject("HTTPUpdateDelegator").AddComponent<HTTPUpdateDelegator>();
                HTTPManager.PendingRequests = 0;
            }
            myDelegator = delegator;
            HTTPManager.PendingRequests++;
            State = HTTPRequestStates.Processing;
            Task.Run(Run);
            return this;
        }

        public void Abort()
        {
            Finish(HTTPRequestStates.Aborted, null, null);
            cancel.Cancel();
        }

        private async Task Run()
        {
            try
            {
                HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(MethodType.ToString().ToUpperInvariant()), Uri);
                if (RawData != null)
                {
                    message.Content = new ByteArrayContent(RawData);
                }
                foreach (KeyValuePair<string, string> header in headers)
                {
                    // A header that HttpClient will not put on the request goes on the body
                    // instead, and it is dropped when RawData is null, while BestHTTP sends every
                    // header as given.
                    if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                    {
                        message.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (HttpResponseMessage answer = await client.SendAsync(message, cancel.Token))
                {
                    string text = await answer.Content.ReadAsStringAsync();
                    Finish(HTTPRequestStates.Finished, new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, text), null);
                }
            }
            catch (Exception e)
            {
                // Any cancellation, including HttpClient's own timeout, reads as TimedOut here,
                // while BestHTTP keeps ConnectionTimedOut and TimedOut apart.
                Finish(e is TaskCanceledException ? HTTPRequestStates.TimedOut : HTTPRequestStates.Error, null, e);
            }
        }

        // Only the first ending counts, so the callback comes once.
        private void Finish(HTTPRequestStates _state, HTTPResponse _response, Exception _exception)
        {
            if (Interlocked.Exchange(ref isDone, 1) == 1)
            {
                return;
            }
            State = _state;
            Response = _response;
            Exception = _exception;
            myDelegator?.finished.Enqueue(this);
        }

        internal void CallBack()
        {
            callback?.Invoke(this, Response);
        }
    }

    // Hands finished requests to their callbacks on the main thread, once a frame.
    public class HTTPUpdateDelegator : MonoBehaviour
    {
        internal readonly ConcurrentQueue<HTTPRequest> finished = new ConcurrentQueue<HTTPRequest>();

        void Update()
        {
            while (finished.TryDequeue(out HTTPRequest request))
            {
                request.CallBack();
                HTTPManager.PendingRequests--;
            }
        }
    }

    public class HTTPLogger
    {
        public void Warning(string _division, string _message)
        {
            // Warnings and errors both go to Debug.Log here, where BestHTTP's default logger uses
            // Debug.LogWarning and Debug.LogError.
            Debug.Log(string.Format("[{0}] Warning: {1}", _division, _message));
        }

        public void Error(string _division, string _message)
        {
            Debug.Log(string.Format("[{0}] Error: {1}", _division, _message));
        }
    }

    public static class HTTPManager
    {
        public static HTTPLogger Logger { get; } = new HTTPLogger();

        // Requests whose callback has not run yet; one sent from a callback counts before that
        // callback's request is done, so a chain of requests never reads 0.
        public static int PendingRequests { get; internal set; }
    }
}
