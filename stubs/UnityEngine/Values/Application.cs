// Stand-in for UnityEngine's Application (Unity is not here): data folders and device settings a host or test
// sets; OpenURL and Quit are recorded for the host (opening a browser or ending the process is the device's part).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static readonly string DefaultRoot = Path.Combine(Path.GetTempPath(), "game-data");
        private static string persistentPath;
        private static string cachePath;

        // Host-facing: settable; the folder is created when read. null restores the default.
        public static string persistentDataPath
        {
            get => Ensure(persistentPath ?? Path.Combine(DefaultRoot, "persistent"));
            set => persistentPath = value;
        }

        public static string temporaryCachePath
        {
            get => Ensure(cachePath ?? Path.Combine(DefaultRoot, "cache"));
            set => cachePath = value;
        }

        public static string dataPath => AppContext.BaseDirectory;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string version { get; set; } = "1.0.0";

        // Host-facing: every URL passed to OpenURL, oldest first.
        public static List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static event Action QuitCalled;

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
        }

        public static void Quit()
        {
            QuitRequested = true;
            QuitCalled?.Invoke();
        }

        // Host-facing: language, platform, version, OpenedUrls and QuitRequested back to defaults. The data folders
        // and QuitCalled subscribers are kept.
        public static void ResetForHost()
        {
            systemLanguage = SystemLanguage.Japanese;
            platform = RuntimePlatform.Android;
            version = "1.0.0";
            OpenedUrls.Clear();
            QuitRequested = false;
        }

        private static string Ensure(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }
}
