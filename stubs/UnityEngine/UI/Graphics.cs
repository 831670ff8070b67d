// Stand-in for UnityEngine.UI's Graphic, MaskableGraphic, Image and Text (Unity is not here): they keep sprite,
// text and colour; nothing is drawn. IsActive() is isActiveAndEnabled, as in Unity.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }
}
