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
        private readonly System.Collections.Generic.Dictionary<string, string> mHeaders = new System.Collections.Generic.Dictionary<string, string>();
        private readonly CancellationTokenSource mCancel = new CancellationTokenSource();
        private volatile bool mIsDone;
        private long mExpected = -1;
        private long mReceived;

        public UnityWebRequest(string url, string method = "GET")
        {
            this.url = url;
            this.method = method;
            downloadHandler = new DownloadHandlerBuffer();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET");
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            return new UnityWebRequest(uri, "POST") { mBody = System.Text.Encoding.UTF8.GetBytes(postData ?? string.Empty) };
        }

        private byte[] mBody;

        public string url { get; set; }

        public string method { get; set; }

        /// <summary>Seconds; 0 means no timeout.</summary>
        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public CertificateHandler certificateHandler { get; set; }

        public bool disposeCertificateHandlerOnDispose { get; set; } = true;

        public bool disposeDownloadHandlerOnDispose { get; set; } = true;

        public long responseCode { get; private set; }

        public string error { get; private set; }

        public Result result { get; private set; }

        public bool isDone
        {
            get { return mIsDone; }
        }

        public bool isNetworkError
        {
            get { return result == Result.ConnectionError; }
        }

        public bool isHttpError
        {
            get { return result == Result.ProtocolError; }
        }

        public float downloadProgress
        {
            get { return mIsDone ? 1f : (mExpected > 0 ? (float)Interlocked.Read(ref mReceived) / mExpected : 0f); }
        }

        public ulong downloadedBytes
        {
            get { return (ulong)Interlocked.Read(ref mReceived); }
        }

        public void SetRequestHeader(string name, string value)
        {
            mHeaders[name] = value;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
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
                        fail(Result.ConnectionError, "Cannot connect to destination host", 0);
                        return;
                    }
                    data = File.ReadAllBytes(uri.LocalPath);
                    responseCode = 0;
                }
                else
                {
                    using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
                    {
                        if (mBody != null)
                            request.Content = new ByteArrayContent(mBody);
                        foreach (var pair in mHeaders)
                            request.Headers.TryAddWithoutValidation(pair.Key, pair.Value);
                        if (timeout > 0)
                            mCancel.CancelAfter(TimeSpan.FromSeconds(timeout));
                        using (var response = sClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, mCancel.Token).GetAwaiter().GetResult())
                        {
                            responseCode = (long)response.StatusCode;
                            mExpected = response.Content.Headers.ContentLength ?? -1;
                            var ms = new MemoryStream();
                            using (var stream = response.Content.ReadAsStreamAsync().GetAwaiter().GetResult())
                            {
                                var buffer = new byte[81920];
                                int n;
                                while ((n = stream.ReadAsync(buffer, 0, buffer.Length, mCancel.Token).GetAwaiter().GetResult()) > 0)
                                {
                                    ms.Write(buffer, 0, n);
                                    Interlocked.Add(ref mReceived, n);
                                }
                            }
                            data = ms.ToArray();
                            if (responseCode >= 400)
                            {
                                downloadHandler?.SetData(data);
                                fail(Result.ProtocolError, "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase, responseCode);
                                return;
                            }
                        }
                    }
                }
                Interlocked.Exchange(ref mReceived, data.Length);
                downloadHandler?.SetData(data);
                result = Result.Success;
            }
            catch (OperationCanceledException)
            {
                fail(Result.ConnectionError, mAborted ? "Request aborted" : "Request timeout", 0);
            }
            catch (Exception e)
            {
                fail(Result.ConnectionError, e.InnerException?.Message ?? e.Message, 0);
            }
        }

        private bool mAborted;

        private void fail(Result kind, string message, long code)
        {
            result = kind;
            error = message;
            responseCode = code;
        }

        public void Abort()
        {
            mAborted = true;
            mCancel.Cancel();
        }

        public void Dispose()
        {
            mCancel.Dispose();
        }
    }
}
