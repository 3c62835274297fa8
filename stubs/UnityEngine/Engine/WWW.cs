// Stand-in of the Unity engine: WWW and WWWForm, real HTTP through HttpClient (GET, or POST with a form).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        volatile string err;
        byte[] data = new byte[0];

        /// <summary>Hosts that the code names and the stand-ins serve (set by the host from the settings): a request to
        /// http://name/path goes to the given address + path.</summary>
        public static readonly Dictionary<string, string> Hosts = new Dictionary<string, string>();

        public WWW(string url) { Begin(url, null, null); }
        public WWW(string url, WWWForm form) { Begin(url, form?.data, form?.headers); }
        public WWW(string url, byte[] postData) { Begin(url, postData, null); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Begin(url, postData, headers); }

        public string url { get; private set; }
        public bool isDone => done;
        /// <summary>
        /// Only 0 or 1 here, whereas Unity reports the download's partial progress.
        /// </summary>
        public float progress => done ? 1f : 0f;
        public string error => err;
        public byte[] bytes => data;
        public string text => data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF
            ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Always null, whereas Unity builds an AssetBundle from the downloaded data.
        /// </summary>
        public AssetBundle assetBundle => null;
        /// <summary>The downloaded image as a texture; images are not decoded here, so it is a blank 2x2 one.</summary>
        public Texture2D texture => new Texture2D(2, 2);
        public void Dispose() => cancel.Cancel();

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s ?? "");
        public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s ?? "");
        /// <summary>
        /// Ignores the version and never caches; it only makes a plain request.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        void Begin(string address, byte[] post, Dictionary<string, string> headers)
        {
            url = address;
            Task.Run(async () =>
            {
                try
                {
                    string target = Uri.TryCreate(address, UriKind.Absolute, out Uri u) && Hosts.TryGetValue(u.Host, out string to)
                        ? to.TrimEnd('/') + u.PathAndQuery : address;
                    var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, target);
                    if (post != null) req.Content = new ByteArrayContent(post);
                    if (headers != null)
                        foreach (var h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                            {
                                req.Content.Headers.Remove(h.Key);
                                req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using HttpResponseMessage resp = await client.SendAsync(req, cancel.Token);
                    data = await resp.Content.ReadAsByteArrayAsync(cancel.Token);
                    foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    // The status line is not added to responseHeaders here, whereas Unity puts it
                    // there under STATUS.
                    if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { err = e.Message; }
                finally { done = true; }
            });
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public Dictionary<string, string> headers => new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields) sb.Append(sb.Length > 0 ? "&" : "").Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL(f.Value));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
