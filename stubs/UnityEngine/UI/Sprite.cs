// Stand-in for UnityEngine's Sprite, Renderer and SpriteRenderer (Unity is not here): a sprite is a named blank
// placeholder with a size (bounds, world units); a SpriteRenderer keeps its sprite and colour, nothing is drawn.
namespace UnityEngine
{
    public class Sprite : Object
    {
        internal static Bounds DefaultBounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
        }

        private Bounds m_Bounds = DefaultBounds;

        public Bounds bounds
        {
            get { return m_Bounds; }
        }

        // Host-facing (not in Unity): a blank sprite, width x height world units, centred on its pivot.
        public static Sprite CreateBlank(string name, float width = 1f, float height = 1f)
        {
            Sprite sprite = new Sprite();
            sprite.name = name;
            sprite.m_Bounds = new Bounds(Vector3.zero, new Vector3(width, height, 0f));
            return sprite;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
