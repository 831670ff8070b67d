// Stand-in for UnityEngine's Screen (Unity is not here): the device's screen size and safe area, set by the host.
namespace UnityEngine
{
    public static class Screen
    {
        private static Rect? safeAreaOverride;

        public static int width { get; set; } = 750;
        public static int height { get; set; } = 1334;

        // The full screen unless the host set another area.
        public static Rect safeArea
        {
            get => safeAreaOverride ?? new Rect(0f, 0f, width, height);
            set => safeAreaOverride = value;
        }

        // Host-facing: 750 x 1334, safe area = full screen.
        public static void ResetForHost()
        {
            width = 750;
            height = 1334;
            safeAreaOverride = null;
        }
    }
}
