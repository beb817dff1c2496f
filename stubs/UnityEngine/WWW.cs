// Stand-in for the game engine: WWW (a real HTTP request through HttpClient) and WWWForm.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    // A POST of the form's fields (application/x-www-form-urlencoded).
    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// Requests here fail after 30 seconds, and error then holds the exception's message;
        /// Unity's WWW sets no timeout of its own.
        /// </summary>
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Task m_Task;
        private string m_Text = "";
        private string m_Error;

        public WWW(string url, WWWForm form)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                m_Error = "Bad URL: " + url;
                m_Task = Task.CompletedTask;
                return;
            }
            m_Task = Task.Run(() => Send(uri, form));
        }

        private async Task Send(Uri uri, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.PostAsync(uri, new FormUrlEncodedContent(form.m_Fields)))
                {
                    m_Text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        // The frame loop waits here for the answer, so a coroutine yielding a WWW resumes on the next frame: runs stay deterministic.
        public override bool keepWaiting
        {
            get
            {
                // This blocks the calling thread for up to 35 seconds, unlike Unity's WWW, whose
                // keepWaiting never blocks.
                m_Task.Wait(TimeSpan.FromSeconds(35));
                return !m_Task.IsCompleted;
            }
        }

        public string text
        {
            get { return m_Task.IsCompleted ? m_Text : ""; }
        }

        public string error
        {
            get { return m_Task.IsCompleted ? m_Error : null; }
        }
    }
}
