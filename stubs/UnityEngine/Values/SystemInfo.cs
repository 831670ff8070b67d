// Stand-in for UnityEngine's SystemInfo (Unity is not here): plain strings describing the machine it runs on
// (settable, so a host or test can pin them).
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get; set; } = "PC (" + RuntimeInformation.OSArchitecture + ")";
        public static string operatingSystem { get; set; } = RuntimeInformation.OSDescription;
    }
}
