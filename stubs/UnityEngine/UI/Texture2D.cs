// Stand-in for UnityEngine's Texture, Texture2D and TextureFormat (Unity is not here): a Color grid (y = 0 is the
// bottom row, as in Unity); ReadPixels copies from the frame Camera.Render last filled, EncodeToPNG writes a real
// PNG through BigGustave.
using BigGustave;

namespace UnityEngine
{
    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
        RGB565 = 7,
        BGRA32 = 14
    }

    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public int width
        {
            get { return m_Width; }
        }

        public int height
        {
            get { return m_Height; }
        }
    }

    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width;
            m_Height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            if (m_Width == 0 || m_Height == 0)
            {
                return Color.clear;
            }
            // Unity's default wrap mode is Repeat.
            x = ((x % m_Width) + m_Width) % m_Width;
            y = ((y % m_Height) + m_Height) % m_Height;
            return pixels[y * m_Width + x];
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < m_Width && y < m_Height)
            {
                pixels[y * m_Width + x] = color;
            }
        }

        public void Apply()
        {
        }

        // Copies the source rectangle of the last rendered frame (every pixel Camera.LastRenderedColor) to
        // (destX, destY); pixels outside the frame or the texture are left as they are.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            int frameWidth = Camera.LastRenderedWidth;
            int frameHeight = Camera.LastRenderedHeight;
            int sx0 = (int)source.x;
            int sy0 = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    int sx = sx0 + i;
                    int sy = sy0 + j;
                    if (sx >= 0 && sy >= 0 && sx < frameWidth && sy < frameHeight)
                    {
                        SetPixel(destX + i, destY + j, Camera.LastRenderedColor);
                    }
                }
            }
        }

        public byte[] EncodeToPNG()
        {
            PngBuilder builder = PngBuilder.Create(m_Width, m_Height, true);
            for (int y = 0; y < m_Height; y++)
            {
                for (int x = 0; x < m_Width; x++)
                {
                    Color c = pixels[y * m_Width + x];
                    // PNG rows run top to bottom; texture rows bottom to top.
                    builder.SetPixel(new Pixel(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a), false), x, m_Height - 1 - y);
                }
            }
            return builder.Save();
        }

        private static byte ToByte(float v)
        {
            if (float.IsNaN(v) || v <= 0f)
            {
                return 0;
            }
            if (v >= 1f)
            {
                return 255;
            }
            return (byte)(v * 255f + 0.5f);
        }
    }
}
