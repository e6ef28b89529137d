// Stand-in for Unity's WWW and WWWForm: file://, jar:file://<apk>!/<entry> (zip or folder), and http(s) only through the http_proxy setting.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in fields) sb.Append(sb.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        const string Offline = "Cannot connect: the phone is offline (no http_proxy set)";
        static readonly ConcurrentDictionary<(string, int), byte[]> cache = new ConcurrentDictionary<(string, int), byte[]>();
        static readonly ConcurrentDictionary<string, HttpClient> clients = new ConcurrentDictionary<string, HttpClient>();

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Hook() { Host.Resetting -= ClearCache; Host.Resetting += ClearCache; }
        static void ClearCache() => cache.Clear();

        readonly string url;
        volatile bool done;
        byte[] result = new byte[0];
        string err;

        public string error => done ? err : null;
        public string text
        {
            get
            {
                var b = done ? result : new byte[0]; int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        // Each access makes a new texture from the downloaded PNG/JPEG, as Unity's does; the stand-in names it after the file, as its audioClip.
        public Texture2D texture { get { if (!done) return null; var t = new Texture2D(2, 2) { name = Path.GetFileName(PathOf(url)) }; t.LoadImage(result); return t; } }
        public AudioClip audioClip => done ? AudioClip.FromData(Path.GetFileName(PathOf(url)), result) : null;
        public override bool keepWaiting => !done;
        // Lets go of the downloaded bytes; what was taken from them stays.
        public void Dispose() => result = new byte[0];

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, new Dictionary<string, string>(form.headers)) { }
        WWW(string url, byte[] postData, Dictionary<string, string> headers, (string, int)? cacheKey = null)
        {
            this.url = url;
            Func<Task> work = async () =>
            {
                try
                {
                    // The bytes of any url are cached here, in memory, and cleared by ClearCache
                    // on a host reset; Unity's LoadFromCacheOrDownload keeps only AssetBundles, on
                    // disk.
                    if (cacheKey != null && cache.TryGetValue(cacheKey.Value, out var kept)) { result = kept; return; }
                    result = await Fetch(postData, headers);
                    if (cacheKey != null && err == null) cache[cacheKey.Value] = result;
                }
                catch (TaskCanceledException) { err = "Request timeout"; }
                catch (HttpRequestException e) { err = "Cannot connect to destination host: " + e.Message; }
                catch (Exception e) { err = e.Message; }
                finally { done = true; }
            };
            // Local files (file://, jar:file://) are read at once, so a frame-stepped host sees them done on its next frame.
            if (url.StartsWith("http", StringComparison.OrdinalIgnoreCase)) Task.Run(work); else work().GetAwaiter().GetResult();
        }

        // Kept in memory by url and version for as long as the player runs.
        public static WWW LoadFromCacheOrDownload(string url, int version)
            => new WWW(url, null, null, (url, version));

        async Task<byte[]> Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            string lower = url.ToLowerInvariant();
            if (lower.StartsWith("jar:file:"))
            {
                int bang = url.IndexOf("!/", StringComparison.Ordinal);
                if (bang < 0) throw new IOException("Malformed jar URL " + url);
                string apk = LocalPath(url.Substring(9, bang - 9)), entry = Uri.UnescapeDataString(url.Substring(bang + 2));
                if (Directory.Exists(apk)) return ReadFile(Path.Combine(apk, entry));
                if (!File.Exists(apk)) throw new IOException("Couldn't open file " + apk);
                using var zip = ZipFile.OpenRead(apk);
                var e = zip.GetEntry(entry) ?? throw new IOException("Couldn't open file " + apk + "!/" + entry);
                using var s = e.Open(); using var m = new MemoryStream(); s.CopyTo(m); return m.ToArray();
            }
            if (lower.StartsWith("file:")) return ReadFile(LocalPath(url.Substring(5)));
            if (!lower.StartsWith("http://") && !lower.StartsWith("https://")) throw new IOException("Unsupported URL " + url);

            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            if (string.IsNullOrWhiteSpace(proxy)) { err = Offline; return new byte[0]; }
            // Requests time out after 10 seconds, and the TaskCanceledException becomes "Request
            // timeout"; Unity's WWW has no timeout setting.
            var client = clients.GetOrAdd(proxy, p => new HttpClient(new HttpClientHandler { Proxy = new WebProxy(new Uri(p)), UseProxy = true })
            { Timeout = TimeSpan.FromSeconds(10) });
            using var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                    { req.Content.Headers.Remove(h.Key); req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
            using var resp = await client.SendAsync(req);
            var body = await resp.Content.ReadAsByteArrayAsync();
            if (!resp.IsSuccessStatusCode) err = $"HTTP/{resp.Version} {(int)resp.StatusCode} {resp.ReasonPhrase}";
            return body;
        }

        static byte[] ReadFile(string path) => File.Exists(path) ? File.ReadAllBytes(path) : throw new IOException("Couldn't open file " + path);

        // "file:///a/b", "file:////a/b" (Unity's "jar:file:///" + an absolute dataPath) and "file://C:/x" all name a local path.
        static string LocalPath(string rest)
        {
            if (rest.StartsWith("//")) rest = rest.Substring(2);
            rest = Uri.UnescapeDataString(rest);
            string trimmed = rest.TrimStart('/');
            return trimmed.Length > 1 && trimmed[1] == ':' ? trimmed : "/" + trimmed;
        }

        static string PathOf(string u)
        {
            int q = u.IndexOfAny(new[] { '?', '#' });
            return (q >= 0 ? u.Substring(0, q) : u).Replace("!/", "/");
        }
    }
}
