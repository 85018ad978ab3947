// Stand-in for Unity: WWW and WWWForm over HttpClient (honouring http_proxy), file:// URLs, textures and sprites.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW
    {
        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        readonly Task<Tuple<byte[], string>> request;
        byte[] body = new byte[0];
        string failure;
        bool fetched;
        Texture2D tex;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            // Reachability is read once, at construction, and when it is off, web URLs fail here
            // without a request; Unity's WWW does not consult reachability.
            bool offline = !Engine.InternetReachable;
            request = Task.Run(() => Fetch(url, form, offline));
        }

        public bool isDone { get { return request.IsCompleted; } }
        public string error { get { WaitDone(); return failure; } }
        public string text { get { WaitDone(); return System.Text.Encoding.UTF8.GetString(body); } }
        public Texture2D texture { get { WaitDone(); return tex ?? (tex = Texture2D.FromPng(body)); } }

        /// <summary>Blocks until the request is over (the frame loop does this before it resumes a coroutine that yielded it).</summary>
        internal void WaitDone()
        {
            if (fetched) return;
            Tuple<byte[], string> r = request.Result;
            fetched = true;
            body = r.Item1 ?? new byte[0];
            failure = r.Item2;
        }

        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? Environment.GetEnvironmentVariable("HTTP_PROXY") ?? string.Empty;
            lock (clients)
            {
                HttpClient c;
                if (!clients.TryGetValue(proxy, out c))
                {
                    HttpClientHandler h = new HttpClientHandler { UseProxy = proxy.Length > 0 };
                    if (proxy.Length > 0) h.Proxy = new WebProxy(proxy);
                    c = clients[proxy] = new HttpClient(h) { Timeout = TimeSpan.FromSeconds(30) };
                }
                return c;
            }
        }

        static async Task<Tuple<byte[], string>> Fetch(string url, WWWForm form, bool offline)
        {
            try
            {
                if (string.IsNullOrEmpty(url)) return Tuple.Create(new byte[0], "empty url");
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri)) return Tuple.Create(new byte[0], "malformed URL: " + url);
                if (uri.IsFile) return File.Exists(uri.LocalPath) ? Tuple.Create(File.ReadAllBytes(uri.LocalPath), (string)null) : Tuple.Create(new byte[0], "Couldn't open file " + uri.LocalPath);
                if (offline) return Tuple.Create(new byte[0], "Cannot resolve destination host");
                HttpResponseMessage response = form == null
                    ? await Client().GetAsync(uri)
                    : await Client().PostAsync(uri, new FormUrlEncodedContent(form.fields));
                byte[] data = await response.Content.ReadAsByteArrayAsync();
                string err = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                return Tuple.Create(data, err);
            }
            catch (Exception ex) { return Tuple.Create(new byte[0], ex.GetBaseException().Message); }
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Width and height from a PNG's IHDR chunk (big-endian, bytes 16 to 23); not a PNG gives Unity's 8x8 "?" texture size.</summary>
        internal static Texture2D FromPng(byte[] data)
        {
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return new Texture2D(8, 8);
            return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
        }
        static int BigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Rect and pivot are ignored here; a Unity sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = string.Empty }; }
        /// <summary>A named placeholder sprite (host content; art is blank).</summary>
        public static Sprite Placeholder(string name) { return new Sprite { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
    }

    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        /// <summary>As in Unity, reading material gives this renderer its own instance.</summary>
        public Material material { get { return mat ?? (mat = new Material { name = name + " (Instance)" }); } set { mat = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
    }
}
