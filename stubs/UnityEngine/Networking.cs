// Stands in for Unity's web requests (WWW.EscapeURL, WWWForm, AsyncOperation, UnityWebRequest): a real HTTP POST that completes on the next frame.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        static readonly List<UnityWebRequest> pending = new List<UnityWebRequest>();
        string url;
        WWWForm form;
        Task task;
        int sentFrame;
        AsyncOperation operation;

        public bool isDone { get { return operation != null && operation.isDone; } }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string url, WWWForm form) { return new UnityWebRequest { url = url, form = form }; }

        public AsyncOperation SendWebRequest()
        {
            operation = new AsyncOperation();
            sentFrame = Runtime.frame;
            task = Task.Run(Fetch);
            pending.Add(this);
            return operation;
        }

        async Task Fetch()
        {
            try
            {
                HttpResponseMessage response = await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                responseCode = (long)response.StatusCode;
                downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        // Called once a frame: a request sent in an earlier frame is waited for, so runs are repeatable.
        internal static void Complete()
        {
            foreach (UnityWebRequest r in pending.ToArray())
                if (r.sentFrame < Runtime.frame)
                {
                    // Blocks the frame until the request finishes, so isDone turns true on the
                    // first frame after sending, however long the server takes; in Unity it turns
                    // true whenever the response happens to arrive.
                    r.task.Wait();
                    r.operation.isDone = true;
                    pending.Remove(r);
                }
        }

        internal static void Reset() { pending.Clear(); }

        /// <summary>
        /// Dispose does nothing here, unlike Unity's, which releases the request and its handlers.
        /// </summary>
        public void Dispose() { }
    }
}
