// Stand-in for UnityEngine's Resources, TextAsset and AudioClip (Unity is not here): Load(path) gives a
// TextAsset for <Engine.ResourcesFolder>/<path>.txt (or .bytes/.json/.csv/.xml), an AudioClip for an audio
// file <path>.wav/.ogg/.mp3, else the prefab the host registered under path, else null. A loaded asset is the
// same object on each Load until Engine.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text) => data = Encoding.UTF8.GetBytes(text ?? "");

        internal TextAsset(byte[] bytes) => data = bytes;

        public string text
        {
            get
            {
                // Unity drops a UTF-8 byte order mark.
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes => data;

        public override string ToString() => text;
    }

    public sealed class AudioClip : Object
    {
        /// <summary>The file the clip was loaded from (not in Unity).</summary>
        public string filePath { get; internal set; }

        /// <summary>
        /// Always 0 here, unlike Unity, which reports the clip's duration in seconds.
        /// </summary>
        public float length => 0f;
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".bytes", ".json", ".csv", ".xml" };
        static readonly string[] audioExtensions = { ".wav", ".ogg", ".mp3" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                Object text = FromFile(path, textExtensions, f => new TextAsset(File.ReadAllBytes(f)));
                if (text != null)
                {
                    return text;
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(AudioClip)))
            {
                Object clip = FromFile(path, audioExtensions, f => new AudioClip { filePath = f });
                if (clip != null)
                {
                    return clip;
                }
            }
            if (Engine.prefabs.TryGetValue(path, out GameObject prefab) && prefab && systemTypeInstance.IsInstanceOfType(prefab))
            {
                return prefab;
            }
            return null;
        }

        static Object FromFile(string path, string[] extensions, Func<string, Object> make)
        {
            foreach (string ext in extensions)
            {
                string file = Path.Combine(Engine.ResourcesFolder, path + ext);
                if (cache.TryGetValue(file, out Object cached) && cached)
                {
                    return cached;
                }
                if (File.Exists(file))
                {
                    Object asset = make(file);
                    asset.name = Path.GetFileName(path);
                    cache[file] = asset;
                    return asset;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a new operation and frees nothing, not even the cache, unlike Unity, which
        /// unloads assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        internal static void ResetForHost() => cache.Clear();
    }
}
