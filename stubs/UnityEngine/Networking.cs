// Stand-in for UnityEngine.Networking.UnityWebRequest: a GET through HttpClient, or a file:// URL read
// from disk; its send is yielded on in a coroutine until done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError
        }

        static readonly HttpClient client = new HttpClient();

        readonly string url;
        Task<(Result, string, string)> request;

        UnityWebRequest(string url)
        {
            this.url = url;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public Result result => request != null && request.IsCompleted ? request.Result.Item1 : Result.InProgress;

        public string error => request != null && request.IsCompleted ? request.Result.Item3 : null;

        /// <summary>
        /// A new handler wrapping the text is made on each read in this stub, unlike Unity, where
        /// the property returns the same handler object each time.
        /// </summary>
        public DownloadHandler downloadHandler => new DownloadHandler(request != null && request.IsCompleted ? request.Result.Item2 : null);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            request = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && uri.IsFile ? Task.FromResult(ReadFile(uri.LocalPath)) : Fetch();
            return new UnityWebRequestAsyncOperation(request);
        }

        static (Result, string, string) ReadFile(string path) =>
            File.Exists(path) ? (Result.Success, File.ReadAllText(path), null) : (Result.ConnectionError, null, "Cannot open " + path);

        async Task<(Result, string, string)> Fetch()
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url))
                {
                    return response.IsSuccessStatusCode
                        ? (Result.Success, await response.Content.ReadAsStringAsync(), null)
                        : (Result.ProtocolError, null, "HTTP/1.1 " + (int)response.StatusCode);
                }
            }
            catch (Exception exception) when (exception is HttpRequestException || exception is InvalidOperationException || exception is TaskCanceledException)
            {
                return (Result.ConnectionError, null, exception.Message);
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it releases the request's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly Task task;

        internal UnityWebRequestAsyncOperation(Task task)
        {
            this.task = task;
        }

        internal override bool isDone => task.IsCompleted;
    }

    public class DownloadHandler
    {
        internal DownloadHandler(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }
}
