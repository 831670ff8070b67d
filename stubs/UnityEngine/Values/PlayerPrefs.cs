// Stand-in for UnityEngine's PlayerPrefs (Unity is not here): typed key/value pairs kept in
// <Application.persistentDataPath>/playerprefs.json ({"ints":{..},"floats":{..},"strings":{..}}), read on
// first use and written on every change and on Save. As in Unity, a key holds one type; reading it as
// another type gives the default.
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";
        private static readonly object Gate = new object();
        private static Dictionary<string, object> values;

        // Host-facing: the file the values live in.
        public static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue = 0) => Get(key) is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key) is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key) is string s ? s : defaultValue;

        public static bool HasKey(string key)
        {
            lock (Gate)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (Gate)
            {
                if (Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (Gate)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (Gate)
            {
                Write();
            }
        }

        // Host-facing: forget the values in memory; the next use reads the file again (the folder may have changed).
        public static void ResetForHost()
        {
            lock (Gate)
            {
                values = null;
            }
        }

        private static object Get(string key)
        {
            lock (Gate)
            {
                return key != null && Values.TryGetValue(key, out object v) ? v : null;
            }
        }

        private static void Set(string key, object value)
        {
            lock (Gate)
            {
                Values[key] = value;
                // Unlike Unity, which keeps changes in memory until Save or until the application
                // quits, this stub writes the whole file again at once on every change.
                Write();
            }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    string path = FilePath;
                    if (File.Exists(path))
                    {
                        try
                        {
                            Read(File.ReadAllText(path));
                        }
                        catch (System.Exception e)
                        {
                            values.Clear();
                            Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message);
                        }
                    }
                }
                return values;
            }
        }

        private static void Read(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement root = doc.RootElement;
                if (root.TryGetProperty("ints", out JsonElement ints))
                {
                    foreach (JsonProperty p in ints.EnumerateObject())
                    {
                        values[p.Name] = p.Value.GetInt32();
                    }
                }
                if (root.TryGetProperty("floats", out JsonElement floats))
                {
                    foreach (JsonProperty p in floats.EnumerateObject())
                    {
                        values[p.Name] = p.Value.ValueKind == JsonValueKind.String
                            ? float.Parse(p.Value.GetString(), System.Globalization.CultureInfo.InvariantCulture)
                            : p.Value.GetSingle();
                    }
                }
                if (root.TryGetProperty("strings", out JsonElement strings))
                {
                    foreach (JsonProperty p in strings.EnumerateObject())
                    {
                        values[p.Name] = p.Value.GetString();
                    }
                }
            }
        }

        private static void Write()
        {
            string path = FilePath;
            var options = new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, options))
                {
                    w.WriteStartObject();
                    w.WriteStartObject("ints");
                    foreach (var kv in Values)
                    {
                        if (kv.Value is int i)
                        {
                            w.WriteNumber(kv.Key, i);
                        }
                    }
                    w.WriteEndObject();
                    w.WriteStartObject("floats");
                    foreach (var kv in Values)
                    {
                        if (kv.Value is float f)
                        {
                            // NaN and infinities are not JSON numbers; they are kept as text.
                            if (float.IsFinite(f))
                            {
                                w.WriteNumber(kv.Key, f);
                            }
                            else
                            {
                                w.WriteString(kv.Key, f.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            }
                        }
                    }
                    w.WriteEndObject();
                    w.WriteStartObject("strings");
                    foreach (var kv in Values)
                    {
                        if (kv.Value is string s)
                        {
                            w.WriteString(kv.Key, s);
                        }
                    }
                    w.WriteEndObject();
                    w.WriteEndObject();
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, stream.ToArray());
            }
        }
    }
}
