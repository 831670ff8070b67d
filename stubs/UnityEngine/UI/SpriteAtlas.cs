// Stand-in for UnityEngine.U2D.SpriteAtlas (Unity is not here): GetSprite returns a clone named name + "(Clone)",
// as Unity does; art the atlas does not hold is a blank placeholder of that name. Hosts may register sprites.
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public int spriteCount
        {
            get { return sprites.Count; }
        }

        public Sprite GetSprite(string name)
        {
            Sprite source;
            sprites.TryGetValue(name, out source);
            Bounds bounds = source != null ? source.bounds : Sprite.DefaultBounds;
            return Sprite.CreateBlank(name + "(Clone)", bounds.size.x, bounds.size.y);
        }

        // Host-facing (not in Unity): adds art under sprite.name.
        public void RegisterSprite(Sprite sprite)
        {
            sprites[sprite.name] = sprite;
        }
    }
}
