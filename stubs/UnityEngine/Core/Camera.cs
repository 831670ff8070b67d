// Stand-in for UnityEngine.Camera and CameraClearFlags (Unity is not here): Camera.main is the first live,
// enabled camera on an active object tagged "MainCamera"; screen <-> world is one fixed mapping (100 pixels
// a unit around the screen centre, offset by the camera position); Render fills the "last rendered frame"
// (Screen.width x Screen.height of backgroundColor) that Texture2D.ReadPixels reads.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public sealed class Camera : Behaviour
    {
        public const float PixelsPerUnit = 100f;

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public int cullingMask { get; set; } = -1;

        /// <summary>Colour, width and height of the last Render (what ReadPixels reads). Not in Unity.</summary>
        public static Color LastRenderedColor { get; private set; }
        public static int LastRenderedWidth { get; private set; }
        public static int LastRenderedHeight { get; private set; }

        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                {
                    if (c is Camera cam && cam.IsActiveAndEnabledInternal() && cam.go.tag == "MainCamera")
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(
                (position.x - Screen.width / 2f) / PixelsPerUnit + cam.x,
                (position.y - Screen.height / 2f) / PixelsPerUnit + cam.y,
                position.z + cam.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(
                (position.x - cam.x) * PixelsPerUnit + Screen.width / 2f,
                (position.y - cam.y) * PixelsPerUnit + Screen.height / 2f,
                position.z - cam.z);
        }

        public void Render()
        {
            LastRenderedColor = backgroundColor;
            LastRenderedWidth = Screen.width;
            LastRenderedHeight = Screen.height;
        }

        internal static void ResetForHost()
        {
            LastRenderedColor = new Color(0f, 0f, 0f, 0f);
            LastRenderedWidth = 0;
            LastRenderedHeight = 0;
        }
    }
}
