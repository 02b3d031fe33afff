// Stand-in for UnityEngine's WWW: a real HTTP GET (or POST with a body and headers) through one shared
// HttpClient, run in the background; file:// URLs read the file. isDone turns true when the answer is in; error
// is null on success. texture is a Texture2D of the image's pixels (a blank 8x8 when the bytes are no image),
// assetBundle a bundle whose main asset is a placeholder.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        byte[] data = Array.Empty<byte>();
        string failure;
        Texture2D tex;
        AssetBundle bundle;

        public string url { get; }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            Task.Run(() => Fetch(postData, headers));
        }

        async Task Fetch(byte[] postData, Hashtable headers)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    data = await File.ReadAllBytesAsync(new Uri(url).LocalPath, cancel.Token);
                    return;
                }
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (DictionaryEntry h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString()))
                            request.Content?.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value?.ToString());
                using HttpResponseMessage response = await http.SendAsync(request, cancel.Token);
                data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public bool isDone => done;
        public float progress => done ? 1f : 0f;
        public string error => done ? failure : null;
        public byte[] bytes => done ? data : Array.Empty<byte>();
        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture => tex ??= new Texture2D(bytes);

        public AssetBundle assetBundle => bundle ??= new AssetBundle { name = url };

        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        // Undoes URL escaping: %XX and '+' for a space.
        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        public void Dispose() => cancel.Cancel();
    }
}
