// Stand-in for UnityEngine's Physics2D, Collider2D, BoxCollider2D and LayerMask (Unity is not here): point
// queries over enabled colliders on active objects whose layer is in the mask; a BoxCollider2D's world box is
// transform.position + offset * lossyScale, +/- size / 2 * lossyScale (rotation ignored). Hits come frontmost
// first: the reverse of hierarchy order (roots in order, then children by sibling index).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        /// <summary>
        /// Always false in this stub, so no Collider2D other than BoxCollider2D is ever hit by the
        /// Physics2D queries below, unlike Unity, where each collider shape tests the point against
        /// its own geometry.
        /// </summary>
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 p = transform.position;
                Vector3 center = new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
                return new Bounds(center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0f));
            }
        }

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            Vector3 p = transform.position;
            float cx = p.x + offset.x * s.x;
            float cy = p.y + offset.y * s.y;
            float hw = Math.Abs(size.x * s.x) / 2f;
            float hh = Math.Abs(size.y * s.y) / 2f;
            return point.x >= cx - hw && point.x <= cx + hw && point.y >= cy - hh && point.y <= cy + hh;
        }
    }

    public static class Physics2D
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = AllLayers)
        {
            List<Collider2D> hits = Hits(point, layerMask);
            return hits.Count > 0 ? hits[0] : null;
        }

        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask = AllLayers)
        {
            List<Collider2D> hits = Hits(point, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++)
            {
                results[i] = hits[i];
            }
            return n;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = AllLayers)
        {
            return Hits(point, layerMask).ToArray();
        }

        static List<Collider2D> Hits(Vector2 point, int layerMask)
        {
            List<Collider2D> hits = new List<Collider2D>();
            foreach (Transform root in Engine.roots.ToArray())
            {
                Collect(root, point, layerMask, hits);
            }
            hits.Reverse();
            return hits;
        }

        static void Collect(Transform t, Vector2 point, int layerMask, List<Collider2D> hits)
        {
            GameObject go = t.go;
            if (!go.activeInHierarchy)
            {
                return;
            }
            if ((layerMask & (1 << go.layer)) != 0)
            {
                foreach (Component c in go.comps)
                {
                    // isTrigger is never consulted, so trigger colliders always count as hits;
                    // Unity does the same only while its queriesHitTriggers setting is on.
                    if (c is Collider2D col && col.enabled && !col.destroyed && col.OverlapPoint(point))
                    {
                        hits.Add(col);
                    }
                }
            }
            foreach (Transform child in t.children)
            {
                Collect(child, point, layerMask, hits);
            }
        }
    }

    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        /// <summary>
        /// Layer names come from this fixed table rather than the project's layer settings as in
        /// Unity, so any other name gives -1 and adds nothing to GetMask.
        /// </summary>
        static LayerMask()
        {
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
            names[8] = "MainRoom";
            names[9] = "SubRoom";
            names[10] = "SparePopup";
            names[11] = "ItemPopup";
            names[12] = "GimmickPopup";
            names[13] = "GameParts";
        }

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal)
        {
            return new LayerMask { m_Mask = intVal };
        }

        public static int NameToLayer(string layerName) => layerName == null ? -1 : Array.IndexOf(names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
