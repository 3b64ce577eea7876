// Stands in for the engine's UnityWebRequest (UnityEngine.Networking): a real HTTP GET through HttpClient, yieldable in a coroutine.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private Task task;

        public string url;
        /// <summary>Seconds; 0 means no limit.</summary>
        public int timeout;
        public string error;
        public bool isNetworkError;
        public bool isHttpError;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public bool isDone
        {
            get { return task != null && task.IsCompleted; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { url = uri };
        }

        /// <summary>
        /// Unity throws InvalidOperationException when a request is sent a second time; this stub
        /// has no such check and starts another GET.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (timeout > 0)
            {
                cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            }
            task = Run();
            return new UnityWebRequestAsyncOperation(this);
        }

        private async Task Run()
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url, cancel.Token))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync(cancel.Token);
                    if (!response.IsSuccessStatusCode)
                    {
                        isHttpError = true;
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = cancel.IsCancellationRequested ? "Request timeout" : e.Message;
            }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }

    public class DownloadHandler
    {
        /// <summary>
        /// Unity's DownloadHandler.text is a read-only property decoded from the downloaded bytes;
        /// here it is a plain settable field.
        /// </summary>
        public string text;
    }

    /// <summary>Yielded from a coroutine: the coroutine waits until the request is done.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public readonly UnityWebRequest webRequest;

        public UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }
    }
}
