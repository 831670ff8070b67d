// Stand-in for the parts of the Save Game Free asset that src/ lacks: Saver, FormatType and ISerializer (the
// project ships the asset's three serializers in src/SaveGameFree/Serializers). Saver saves and loads objects by
// file name under Application.persistentDataPath with the serializer Initialize picked.
using System.IO;
using SaveGameFree.Serializers;
using UnityEngine;

namespace SaveGameFree.Serializers
{
    public interface ISerializer
    {
        void Serialize(object obj, string filePath);

        T Deserialize<T>(string filePath);
    }
}

namespace SaveGameFree
{
    public enum FormatType
    {
        Binary,
        JSON,
        XML
    }

    public static class Saver
    {
        public delegate void SavedCallback(object obj);

        public delegate void LoadedCallback(object obj);

        /// <summary>Raised after each Save with the saved object.</summary>
        public static event SavedCallback OnSaved;

        /// <summary>Raised after each Load that found a file, with the loaded object.</summary>
        public static event LoadedCallback OnLoaded;

        private static ISerializer serializer = new JsonSerializer();

        public static FormatType Format { get; private set; } = FormatType.JSON;

        public static void Initialize(FormatType formatType)
        {
            Format = formatType;
            switch (formatType)
            {
                case FormatType.Binary:
                    serializer = new BinarySerializer();
                    break;
                case FormatType.XML:
                    serializer = new SaveGameFreeXmlSerializer();
                    break;
                default:
                    serializer = new JsonSerializer();
                    break;
            }
        }

        /// <summary>The file a name is saved in (host/test).</summary>
        public static string GetFilePath(string fileName)
        {
            return Path.Combine(Application.persistentDataPath, fileName);
        }

        public static void Save<T>(T obj, string fileName)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            serializer.Serialize(obj, GetFilePath(fileName));
            OnSaved?.Invoke(obj);
        }

        /// <summary>The saved object, or default(T) when nothing was saved under that name.</summary>
        public static T Load<T>(string fileName)
        {
            string filePath = GetFilePath(fileName);
            if (!File.Exists(filePath))
            {
                return default(T);
            }
            T obj = serializer.Deserialize<T>(filePath);
            OnLoaded?.Invoke(obj);
            return obj;
        }

        /// <summary>Drops the event subscribers and goes back to JSON; a fresh world subscribes again.</summary>
        public static void ResetForHost()
        {
            OnSaved = null;
            OnLoaded = null;
            Initialize(FormatType.JSON);
        }
    }
}
