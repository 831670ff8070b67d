// Stand-in for UnityEngine's Rect (Unity is not here): x, y, width, height with the derived edges, position,
// size, center and Contains.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        private float m_X;
        private float m_Y;
        private float m_Width;
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_X = x;
            m_Y = y;
            m_Width = width;
            m_Height = height;
        }

        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
        {
        }

        public static Rect zero => new Rect(0f, 0f, 0f, 0f);
        public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) => new Rect(xmin, ymin, xmax - xmin, ymax - ymin);

        public float x { get => m_X; set => m_X = value; }
        public float y { get => m_Y; set => m_Y = value; }
        public float width { get => m_Width; set => m_Width = value; }
        public float height { get => m_Height; set => m_Height = value; }

        public Vector2 position
        {
            get => new Vector2(m_X, m_Y);
            set
            {
                m_X = value.x;
                m_Y = value.y;
            }
        }

        public Vector2 size
        {
            get => new Vector2(m_Width, m_Height);
            set
            {
                m_Width = value.x;
                m_Height = value.y;
            }
        }

        /// <summary>
        /// center is read-only in this stub, and min and max below are as well, while Unity's Rect
        /// lets all three be set.
        /// </summary>
        public Vector2 center => new Vector2(m_X + m_Width / 2f, m_Y + m_Height / 2f);
        public Vector2 min => new Vector2(xMin, yMin);
        public Vector2 max => new Vector2(xMax, yMax);

        public float xMin
        {
            get => m_X;
            set
            {
                float xmax = xMax;
                m_X = value;
                m_Width = xmax - m_X;
            }
        }

        public float yMin
        {
            get => m_Y;
            set
            {
                float ymax = yMax;
                m_Y = value;
                m_Height = ymax - m_Y;
            }
        }

        public float xMax { get => m_Width + m_X; set => m_Width = value - m_X; }
        public float yMax { get => m_Height + m_Y; set => m_Height = value - m_Y; }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point) => Contains((Vector2)point);

        public static bool operator ==(Rect a, Rect b) => a.m_X == b.m_X && a.m_Y == b.m_Y && a.m_Width == b.m_Width && a.m_Height == b.m_Height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);

        public bool Equals(Rect other) => m_X.Equals(other.m_X) && m_Y.Equals(other.m_Y) && m_Width.Equals(other.m_Width) && m_Height.Equals(other.m_Height);
        public override bool Equals(object other) => other is Rect r && Equals(r);
        /// <summary>
        /// HashCode.Combine uses a new random seed in each process, so these hash values change
        /// between runs, unlike Unity's fixed hash.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(m_X, m_Y, m_Width, m_Height);

        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})",
                m_X, m_Y, m_Width, m_Height);
        }
    }
}
