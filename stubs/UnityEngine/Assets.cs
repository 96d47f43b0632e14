// Stand-in for Unity's assets: Resources.Load, TextAsset, textures, audio clips, materials, shaders,
// asset bundles, Caching, and WWW (real HTTP over HttpClient). Art and sound that have no file here are
// blank placeholders; a prefab with no asset is a placeholder GameObject (see DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
    }

    /// <summary>A downloaded bundle: its main asset is a blank clip for the game's Audio folder, else a blank texture.</summary>
    public class AssetBundle : Object
    {
        internal string url;
        public Object mainAsset { get { return url.Contains("/Audio/") ? (Object)new AudioClip { name = name } : new Texture2D(1, 1) { name = name }; } }
        public Object Load(string name) { return Resources.Load(name); }
        public Object Load(string name, Type type) { return Resources.Load(name, type); }
        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }

    public static class Resources
    {
        /// <summary>Where the game's data files are: src/Resources, copied beside the program, or the folder that GAME_RESOURCES names.</summary>
        public static string Root = Environment.GetEnvironmentVariable("GAME_RESOURCES") ?? Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, null); }
        public static Object Load(string path, Type type)
        {
            string file = new[] { ".xml", ".txt", "" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
            if (type == typeof(TextAsset) || (type == null && file != null))
            {
                return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            if (type == null) type = path.StartsWith("Texture/") ? typeof(Texture) : typeof(GameObject);
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1, 1) { name = Path.GetFileName(path) };
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = Prefab(path);
                return type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            Object blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        /// <summary>A placeholder prefab: a GameObject named as the asset, carrying the script of that name where one exists,
        /// or the scripts that Prefabs.xml names for it and its parts (a part is made in the prefab's Anchor, or in its parent part,
        /// from the root when that starts with '/', and hidden when it is not active);
        /// a field that Prefabs.xml names Unset is left empty, as the prefab leaves it for the script to set, a Field holds the part
        /// that it names under another name, a text or number field that it Sets holds the prefab's value, an Array field holds the parts
        /// that it names, and an Animation calls its events.</summary>
        private static GameObject Prefab(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            string name = Path.GetFileName(path);
            prefab = new GameObject(name);
            prefab.transform.SetParentInternal(null);
            GameObject.roots.Remove(prefab);
            prefab.asset = true;
            prefab.placeholder = true;
            prefab.prefabRoot = true;
            XElement content = PrefabContents().FirstOrDefault(e => (string)e.Attribute("name") == name);
            Type script = FrameLoop.FindType(content == null ? name : (string)content.Attribute("script") ?? name);
            if (content != null)
            {
                prefab.unsetFields = new HashSet<string>(content.Elements("Unset").Select(e => (string)e.Attribute("field")));
                prefab.fieldParts = content.Elements("Field").ToDictionary(e => (string)e.Attribute("field"), e => (string)e.Attribute("part"));
                foreach (XElement part in content.Elements("Part"))
                {
                    string under = (string)part.Attribute("parent");
                    Transform parent = under != null && under.StartsWith("/") ? prefab.transform : prefab.transform.Find("Anchor");
                    if (under != null && under.Trim('/') != "") parent = parent.Find(under.Trim('/'));
                    GameObject made = parent.Find((string)part.Attribute("name")).gameObject;
                    if (part.Attribute("script") != null) made.AddComponent(FrameLoop.FindType((string)part.Attribute("script")));
                    if ((string)part.Attribute("active") == "false") made.SetActive(false);
                }
            }
            if (script != null) prefab.AddComponent(script);
            if (content != null)
            {
                foreach (XElement set in content.Elements("Set"))
                {
                    Component c = prefab.GetComponent(FrameLoop.FindType((string)set.Attribute("component")));
                    System.Reflection.FieldInfo f = c.GetType().GetField((string)set.Attribute("field"));
                    f.SetValue(c, Convert.ChangeType((string)set.Attribute("value"), f.FieldType));
                }
                foreach (XElement array in content.Elements("Array"))
                {
                    Component c = prefab.GetComponent(script);
                    System.Reflection.FieldInfo f = c.GetType().GetField((string)array.Attribute("field"));
                    string[] parts = ((string)array.Attribute("parts")).Split(' ');
                    Array items = Array.CreateInstance(f.FieldType.GetElementType(), parts.Length);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        GameObject part = prefab.transform.Find("Anchor").Find(parts[i]).gameObject;
                        items.SetValue(f.FieldType.GetElementType() == typeof(GameObject) ? (object)part : part.GetComponent(f.FieldType.GetElementType()), i);
                    }
                    f.SetValue(c, items);
                }
                foreach (XElement clip in content.Elements("Animation"))
                {
                    Animation animation = prefab.AddComponent<Animation>();
                    animation.eventTime = (float)clip.Attribute("time");
                    animation.events = ((string)clip.Attribute("events")).Split(' ');
                }
            }
            prefabs[path] = prefab;
            return prefab;
        }

        private static IEnumerable<XElement> PrefabContents()
        {
            string file = Path.Combine(Root, "Prefabs.xml");
            return File.Exists(file) ? XDocument.Load(file).Root.Elements("Prefab") : Enumerable.Empty<XElement>();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction { }

    /// <summary>An HTTP request: GET, or POST with the given bytes and headers. Started at once; FrameLoop waits for it.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly List<WWW> pending = new List<WWW>();
        private readonly Task task;
        private bool done;
        private byte[] mBytes = new byte[0];
        private string mError;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (DictionaryEntry h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()))
                            request.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
                    }
                }
            }
            lock (pending) pending.Add(this);
            task = Send(request);
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                mError = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        /// <summary>Waits for the requests in flight, as if the network answered within a frame: a request is done
        /// from the frame after the one that sent it, however fast its answer came.</summary>
        internal static void WaitForPending()
        {
            WWW[] all;
            lock (pending) { all = pending.ToArray(); pending.Clear(); }
            Task.WaitAll(all.Select(w => w.task).ToArray(), TimeSpan.FromSeconds(30));
            foreach (WWW w in all) w.done = true;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public bool isDone { get { return done; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? mError : null; } }
        public byte[] bytes { get { return mBytes; } }
        public string text { get { return Encoding.UTF8.GetString(mBytes); } }
        public Texture2D texture { get { return new Texture2D(1, 1) { name = url }; } }
        public AssetBundle assetBundle { get { return error != null ? null : new AssetBundle { name = Path.GetFileNameWithoutExtension(url), url = url }; } }
        public void Dispose() { }
    }
}
