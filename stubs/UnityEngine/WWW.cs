// Stand-in for Unity's WWW and WWWForm: a real HTTP request (a form is POSTed url-encoded) done in the background.
using System;
using System.Collections.Generic;
using System.Globalization;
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

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly object gate = new object();
        private bool done;
        private string failure;
        private byte[] body = new byte[0];

        // GET.
        public WWW(string url) : this(url, null)
        {
        }

        // POST of the form as application/x-www-form-urlencoded (GET when there is no form).
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            List<KeyValuePair<string, string>> fields = form == null ? null : new List<KeyValuePair<string, string>>(form.fields);
            Task.Run(() => Send(fields));
        }

        public string url { get; }

        public bool isDone
        {
            get { lock (gate) return done; }
        }

        // Null while running and after success; the failure's description otherwise.
        public string error
        {
            get { lock (gate) return failure; }
        }

        public byte[] bytes
        {
            get { lock (gate) return (byte[])body.Clone(); }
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

        public void Dispose()
        {
        }

        private async Task Send(List<KeyValuePair<string, string>> fields)
        {
            byte[] received = new byte[0];
            string problem = null;
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(fields == null ? HttpMethod.Get : HttpMethod.Post, url))
                {
                    if (fields != null) request.Content = new FormUrlEncodedContent(fields);
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        byte[] content = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (response.IsSuccessStatusCode) received = content;
                        else problem = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                problem = e.Message;
            }
            lock (gate)
            {
                body = received;
                failure = problem;
                done = true;
            }
        }
    }
}
