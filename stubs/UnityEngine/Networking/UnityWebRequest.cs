// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity engine, not available here): GET/POST over HttpClient (file:// read from disk); completion is seen on the frame loop's thread.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public partial class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress = 0,
            Success = 1,
            ConnectionError = 2,
            ProtocolError = 3,
            DataProcessingError = 4,
        }

        private static readonly HttpClient sClient = new HttpClient();
        private volatile bool mIsDone;
        private long mExpected = -1;
        private long mReceived;

        public UnityWebRequest(string url, string method = "GET")
        {
            this.url = url;
            this.method = method;
            // Unlike Unity, this constructor always attaches a DownloadHandlerBuffer. Unity's
            // UnityWebRequest(url, method) constructor leaves downloadHandler null; only
            // UnityWebRequest.Get attaches a buffer handler.
            downloadHandler = new DownloadHandlerBuffer();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public string url { get; set; }

        public string method { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public string error { get; private set; }

        public Result result { get; private set; }

        public bool isDone
        {
            get { return mIsDone; }
        }

        public float downloadProgress
        {
            get { return mIsDone ? 1f : (mExpected > 0 ? (float)Interlocked.Read(ref mReceived) / mExpected : 0f); }
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Calling SendWebRequest a second time here just starts another background run on the
            // same request. Unity throws InvalidOperationException when a request is sent twice.
            var op = new UnityWebRequestAsyncOperation();
            Task.Run(() => run()).ContinueWith(_ =>
            {
                mIsDone = true;
                op.MarkDone();
            });
            return op;
        }

        private void run()
        {
            try
            {
                var uri = new Uri(url);
                byte[] data;
                if (uri.IsFile)
                {
                    if (!File.Exists(uri.LocalPath))
                    {
                        fail(Result.ConnectionError, "Cannot connect to destination host");
                        return;
                    }
                    data = File.ReadAllBytes(uri.LocalPath);
                }
                else
                {
                    using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
                    {
                        using (var response = sClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead).GetAwaiter().GetResult())
                        {
                            var responseCode = (long)response.StatusCode;
                            mExpected = response.Content.Headers.ContentLength ?? -1;
                            var ms = new MemoryStream();
                            using (var stream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                            {
                                var buffer = new byte[81920];
                                int n;
                                while ((n = stream.ReadAsync(buffer, 0, buffer.Length).GetAwaiter().GetResult()) > 0)
                                {
                                    ms.Write(buffer, 0, n);
                                    Interlocked.Add(ref mReceived, n);
                                }
                            }
                            data = ms.ToArray();
                            if (responseCode >= 400)
                            {
                                downloadHandler?.SetData(data);
                                fail(Result.ProtocolError, "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase);
                                return;
                            }
                        }
                    }
                }
                Interlocked.Exchange(ref mReceived, data.Length);
                downloadHandler?.SetData(data);
                result = Result.Success;
            }
            catch (Exception e)
            {
                fail(Result.ConnectionError, e.InnerException?.Message ?? e.Message);
            }
        }

        private void fail(Result kind, string message)
        {
            result = kind;
            error = message;
        }

        /// <summary>
        /// This Dispose does nothing: a request still in progress keeps running and its handler
        /// stays attached. Unity's Dispose releases the request's resources, and by default its
        /// download handler's too.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
