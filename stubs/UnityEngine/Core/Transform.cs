// Stand-in for UnityEngine's Transform and RectTransform (Unity is not here): ordered children, SetParent,
// Find by "a/b/c" path, sibling index, local/world position, rotation and scale over a simple parent chain
// (world = parent.position + parent.rotation * (parent.lossyScale * local)); RectTransform anchors, pivot,
// sizeDelta, anchoredPosition (a view over localPosition) and rect.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = new Vector3(0f, 0f, 0f);
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        protected internal Transform()
        {
        }

        internal List<Transform> SiblingList => parentT != null ? parentT.children : Engine.roots;

        // Takes the transform out of its parent's children (or the roots) and makes it parentless.
        internal void Detach()
        {
            SiblingList.Remove(this);
            parentT = null;
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }

        public int childCount => children.Count;

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT))
            {
                return;
            }
            for (Transform p = parent; p != null; p = p.parentT)
            {
                if (p == this)
                {
                    Console.Error.WriteLine("SetParent: cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            bool was = go.activeInHierarchy;
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            Detach();
            parentT = parent;
            SiblingList.Add(this);
            if (worldPositionStays)
            {
                rotation = worldRot;
                position = worldPos;
                localScale = parent == null ? worldScale : Div(worldScale, parent.lossyScale);
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                Engine.Activate(go);
            }
            else if (was && !now)
            {
                Engine.Deactivate(go);
            }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return children[index];
        }

        /// <summary>Children by name, one "/"-separated segment per level (inactive children too).</summary>
        public Transform Find(string n)
        {
            if (n == null)
            {
                throw new ArgumentNullException(nameof(n));
            }
            Transform cur = this;
            foreach (string seg in n.Split('/'))
            {
                if (seg.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform c in cur.children)
                {
                    if (c.go.name == seg)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                cur = next;
            }
            return cur;
        }

        /// <summary>foreach over a snapshot of the children (destroying them while iterating is fine).</summary>
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public int GetSiblingIndex() => SiblingList.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = SiblingList;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        // ---- space ----

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores any rotation in between. A child rotated
        /// 90° about z under a parent scaled (2,1,1) therefore gets (2,1,1) here, where Unity's
        /// lossyScale, taken from the world matrix, gives about (1,2,1). TransformPoint,
        /// InverseTransformPoint and SetParent's kept scale inherit this.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? localScale : Mul(parentT.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Mul(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p) => Div(Inverse(rotation) * (p - position), lossyScale);

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        internal static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        // Anchors and pivot keep anchoredPosition when changed, as in Unity.
        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { Vector2 ap = anchoredPosition; m_AnchorMin = value; anchoredPosition = ap; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { Vector2 ap = anchoredPosition; m_AnchorMax = value; anchoredPosition = ap; }
        }

        public Vector2 pivot
        {
            get { return m_Pivot; }
            set { Vector2 ap = anchoredPosition; m_Pivot = value; anchoredPosition = ap; }
        }

        /// <summary>The pivot's offset from the anchor reference point in the parent's rect.</summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 r = AnchorReference();
                return new Vector2(localPosition.x - r.x, localPosition.y - r.y);
            }
            set
            {
                Vector2 r = AnchorReference();
                localPosition = new Vector3(value.x + r.x, value.y + r.y, localPosition.z);
            }
        }

        /// <summary>Local rect around the pivot; size = parent size * (anchorMax - anchorMin) + sizeDelta
        /// (the parent size of a rect with no RectTransform parent is the screen).</summary>
        public Rect rect
        {
            get
            {
                Vector2 ps = ParentSize();
                float w = ps.x * (m_AnchorMax.x - m_AnchorMin.x) + sizeDelta.x;
                float h = ps.y * (m_AnchorMax.y - m_AnchorMin.y) + sizeDelta.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        Vector2 ParentSize()
        {
            if (parentT is RectTransform p)
            {
                Rect pr = p.rect;
                return new Vector2(pr.width, pr.height);
            }
            return new Vector2(Screen.width, Screen.height);
        }

        Vector2 AnchorReference()
        {
            if (parentT is RectTransform p)
            {
                Rect pr = p.rect;
                return new Vector2(
                    pr.x + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
                    pr.y + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
            }
            return new Vector2(0f, 0f);
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
