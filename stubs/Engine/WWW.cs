// Stand-in for the Unity 4 engine (UnityEngine): WWW, the web request a coroutine waits on with `yield return www`.
// It makes a real HTTP request through HttpClient: a GET, or a POST of form data (x-www-form-urlencoded).
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IYieldWait
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task m_Task;
        string m_Error;
        string m_Text = "";

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData) { m_Task = Fetch(url, postData); }

        async Task Fetch(string url, byte[] postData)
        {
            try
            {
                HttpResponseMessage response;
                if (postData == null) response = await s_Client.GetAsync(url).ConfigureAwait(false);
                else
                {
                    ByteArrayContent content = new ByteArrayContent(postData);
                    content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    response = await s_Client.PostAsync(url, content).ConfigureAwait(false);
                }
                m_Text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { m_Error = e.Message; }
        }

        public bool isDone { get { return m_Task.IsCompleted; } }
        /// <summary>Null while loading and on success; the failure (an HTTP status such as "404 Not Found", or why no answer came).</summary>
        public string error { get { return isDone ? m_Error : null; } }
        public string text { get { return isDone ? m_Text : ""; } }
        /// <summary>A coroutine waiting on the request resumes the next frame with the answer: the host's frames take no
        /// real time, so that frame waits for it (at most the client's timeout).</summary>
        bool IYieldWait.IsDone { get { m_Task.Wait(); return true; } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
