// Stand-in for Unity's WWW and WWWForm: a real HTTP request (a form is POSTed url-encoded) done in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly object gate = new object();
        private bool done;
        private byte[] body = new byte[0];

        // POST of the form as application/x-www-form-urlencoded.
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>(form.fields);
            Task.Run(() => Send(fields));
        }

        public string url { get; }

        public bool isDone
        {
            get { lock (gate) return done; }
        }

        // The response body as UTF-8; empty while running or when the request failed.
        public string text
        {
            get
            {
                lock (gate) return Encoding.UTF8.GetString(body).TrimStart('\uFEFF');
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        // Releases the response body.
        public void Dispose()
        {
            lock (gate) body = new byte[0];
        }

        private async Task Send(List<KeyValuePair<string, string>> fields)
        {
            byte[] received = new byte[0];
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url))
                {
                    request.Content = new FormUrlEncodedContent(fields);
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        byte[] content = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (response.IsSuccessStatusCode) received = content;
                    }
                }
            }
            catch (Exception)
            {
                // A failed request leaves the body empty.
            }
            lock (gate)
            {
                body = received;
                done = true;
            }
        }
    }
}
