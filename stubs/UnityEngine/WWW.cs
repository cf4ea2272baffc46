// Stand-in of the Unity engine: WWW and WWWForm as real HTTP requests (GET, or POST of the form).
// The setting WWW_HOSTS ("host=http://127.0.0.1:port,...") points a host that the code names at a server on this machine;
// a request to any other host than this machine's fails and is never sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        // One connection to a server, so that it takes the requests in the order they were made and runs repeat.
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { MaxConnectionsPerServer = 1 }) { Timeout = TimeSpan.FromSeconds(30) };
        // As over a network, an answer is seen no sooner than a round trip of game time after its request.
        const float roundTrip = 0.1f;
        readonly float sentAt = Time.unscaledTime;
        volatile bool answered;
        bool done { get { return answered && Time.unscaledTime >= sentAt + roundTrip; } set { answered = value; } }
        internal readonly Task sending = Task.CompletedTask;
        byte[] m_bytes = new byte[0];
        public string url { get; }
        public string error { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string target = MapHost(url);
            if (Uri.TryCreate(target, UriKind.Absolute, out Uri uri) && uri.IsLoopback) sending = Send(target, postData, headers);
            else { error = "Cannot resolve destination host: " + (uri?.Host ?? url); done = true; }
            EngineLoop.Track(this);
        }

        // Rewrites the scheme and host of a URL whose host the WWW_HOSTS setting names.
        internal static string MapHost(string url)
        {
            string setting = Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "";
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
            foreach (string pair in setting.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                if (kv.Length == 2 && kv[0].Trim() == uri.Host)
                    return kv[1].Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        async Task Send(string target, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    string type = headers != null && headers.TryGetValue("Content-Type", out string t) ? t : "application/x-www-form-urlencoded";
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
                }
                if (headers != null)
                    foreach (var h in headers.Where(h => h.Key != "Content-Type")) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
            finally { done = true; }
        }

        public bool isDone { get { return done; } }
        public override bool keepWaiting { get { return !done; } }
        public string text { get { return done ? Encoding.UTF8.GetString(m_bytes) : ""; } }
        public Texture2D texture { get { return new Texture2D(2, 2); } }

    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }
}
