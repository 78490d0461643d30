// Stand-in for Unity: WWW (file://, jar:file://A!/B read as A/B, loopback http://) and AssetBundle (blank
// assets named as asked); leaves out progress, headers, POST forms, caching, the real bundle format and
// any non-loopback network access.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        /// Downloads waiting for the next frame.
        internal static List<WWW> pending = new List<WWW>();

        static HttpClient s_http;

        readonly string m_url;
        byte[] m_bytes;
        string m_error;
        bool m_done;
        AssetBundle m_bundle;

        /// Starts loading; the result is there on the next frame (FrameLoop.Step).
        public WWW(string url)
        {
            m_url = url;
            pending.Add(this);
        }

        public bool isDone
        {
            get { return m_done; }
        }

        /// Null when the load worked.
        public string error
        {
            get { return m_error; }
        }

        public byte[] bytes
        {
            get { return m_bytes ?? new byte[0]; }
        }

        /// The bytes as UTF-8 (a leading byte order mark is dropped).
        public string text
        {
            get
            {
                if (m_bytes == null)
                {
                    return "";
                }
                string s = Encoding.UTF8.GetString(m_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (m_bundle == null && m_done && m_error == null)
                {
                    m_bundle = new AssetBundle(m_url);
                }
                return m_bundle;
            }
        }

        public void Dispose()
        {
            pending.Remove(this);
        }

        internal static void CompletePending()
        {
            WWW[] now = pending.ToArray();
            pending.Clear();
            foreach (WWW w in now)
            {
                w.Load();
            }
        }

        void Load()
        {
            try
            {
                if (m_url.StartsWith("file://", StringComparison.Ordinal))
                {
                    ReadFile(m_url.Substring("file://".Length));
                }
                else if (m_url.StartsWith("jar:file://", StringComparison.Ordinal))
                {
                    string rest = m_url.Substring("jar:file://".Length);
                    int bang = rest.IndexOf('!');
                    ReadFile(bang < 0 ? rest : rest.Substring(0, bang) + rest.Substring(bang + 1));
                }
                else if (m_url.StartsWith("http://", StringComparison.Ordinal))
                {
                    Fetch(new Uri(m_url));
                }
                else
                {
                    m_error = "Unsupported URL";
                }
            }
            catch (Exception e)
            {
                m_error = e.Message;
            }
            m_done = true;
        }

        void ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                m_error = "Couldn't open file " + path;
                return;
            }
            m_bytes = File.ReadAllBytes(path);
        }

        void Fetch(Uri uri)
        {
            IPAddress ip;
            bool loopback = uri.IsLoopback || (IPAddress.TryParse(uri.Host, out ip) && IPAddress.IsLoopback(ip));
            if (!loopback)
            {
                m_error = "Couldn't resolve host name";
                return;
            }
            if (s_http == null)
            {
                s_http = new HttpClient();
            }
            HttpResponseMessage r = s_http.GetAsync(uri).GetAwaiter().GetResult();
            if (!r.IsSuccessStatusCode)
            {
                m_error = (int)r.StatusCode + " " + r.ReasonPhrase;
                return;
            }
            m_bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
        }
    }

    /// A bundle file stands for its assets: each Load gives a blank asset of the asked type named as asked
    /// (a GameObject is a placeholder prefab).
    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>();

        internal AssetBundle(string url)
        {
            int cut = Math.Max(url.LastIndexOf('/'), url.LastIndexOf('!'));
            name = url.Substring(cut + 1);
        }

        public Object Load(string name, Type type)
        {
            string key = type.FullName + ":" + name;
            Object asset;
            if (m_loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            if (type == typeof(GameObject) || type == typeof(Object))
            {
                GameObject go = new GameObject(name, true);
                go.placeholder = true;
                asset = go;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            m_loaded[key] = asset;
            return asset;
        }

        /// With true, the assets loaded from the bundle are destroyed too; the bundle itself always is.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_loaded.Values)
                {
                    Object.DestroyNow(o);
                }
            }
            m_loaded.Clear();
            destroyed = true;
        }
    }
}
