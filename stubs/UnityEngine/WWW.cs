// Stand-in for the Unity engine: WWW and the fetch behind it and UnityWebRequest (local paths and file:// read from disk, http over the network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class Web
    {
        internal sealed class Response { internal byte[] data = new byte[0]; internal string error; internal long code; internal Dictionary<string, string> headers = new Dictionary<string, string>(); internal bool folder; }

        static readonly HttpClient client = new HttpClient();

        // The file a file:// URL or a plain path names; null for network URLs.
        internal static string LocalPath(string url)
        {
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) return Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.LocalPath : url.Substring(5).TrimStart('/');
            return url.Contains("://") ? null : url;
        }

        internal static Task<Response> Fetch(string url, string method = "GET", IEnumerable<KeyValuePair<string, string>> headers = null, byte[] body = null)
        {
            var local = LocalPath(url);
            if (local != null)
            {
                var r = new Response();
                if (Directory.Exists(local)) { r.folder = true; r.code = 200; }
                else if (File.Exists(local)) { r.data = File.ReadAllBytes(local); r.code = 200; }
                else r.error = "Cannot connect to destination host: " + url;
                return Task.FromResult(r);
            }
            return Task.Run(async () =>
            {
                var r = new Response();
                try
                {
                    var msg = new HttpRequestMessage(new HttpMethod(method), url);
                    if (body != null) msg.Content = new ByteArrayContent(body);
                    foreach (var h in headers ?? Enumerable.Empty<KeyValuePair<string, string>>())
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value)) msg.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (var resp = await client.SendAsync(msg))
                    {
                        r.code = (long)resp.StatusCode;
                        r.data = await resp.Content.ReadAsByteArrayAsync();
                        foreach (var h in resp.Headers.Concat(resp.Content.Headers)) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        if (!resp.IsSuccessStatusCode) r.error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e) { r.error = e.InnerException?.Message ?? e.Message; }
                return r;
            });
        }
    }

    // Waits (as a coroutine's yield) until the fetch is done; the result is read on the main thread.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<Web.Response> task;
        AssetBundle bundle;
        public WWW(string url) { this.url = url; task = Web.Fetch(url); }
        public WWW(string url, byte[] postData) { this.url = url; task = Web.Fetch(url, "POST", null, postData); }
        /// <summary>
        /// The version is ignored and nothing is cached here, so every call downloads again, unlike
        /// Unity, which loads a cached bundle of a matching version without downloading.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>
        /// Progress jumps from 0 to 1 on completion here, unlike Unity, which reports the fraction
        /// downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? task.Result.error : null; } }
        public byte[] bytes { get { return isDone ? task.Result.data : new byte[0]; } }
        public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') : ""; } }
        public AssetBundle assetBundle { get { return isDone && error == null ? bundle ?? (bundle = AssetBundle.FromUrl(url)) : null; } }
        public Texture2D texture
        {
            get { var t = (Texture2D)Assets.Placeholder(url, typeof(Texture2D)); if (bytes.Length > 0) t.LoadImage(bytes); return t; }
        }
        public AudioClip GetAudioClip() { return (AudioClip)Assets.Placeholder(url, typeof(AudioClip)); }
        /// <summary>
        /// Dispose does nothing here, so a running fetch is not stopped, unlike Unity, which aborts
        /// the download.
        /// </summary>
        public void Dispose() { }
    }

    public static class Caching
    {
        // The stand-in keeps no download cache.
        public static bool CleanCache() { return true; }
    }
}
