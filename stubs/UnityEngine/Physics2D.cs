// Stand-in for Unity's engine core: 2D trigger colliders (circle, box) and OnTriggerEnter2D when a pair begins to overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        internal Vector2 Center { get { return transform.TransformPoint(offset); } }
        internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2(Math.Abs(s.x), Math.Abs(s.y)); } }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal float WorldRadius { get { var s = Scale; return radius * Math.Max(s.x, s.y); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal Vector2 HalfSize { get { return Vector2.Scale(size, Scale) * 0.5f; } }
    }

    public static class Physics2D
    {
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        internal static void Reset() { touching.Clear(); }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is BoxCollider2D && b is CircleCollider2D) { var t = a; a = b; b = t; }
            Vector2 ca = a.Center, cb = b.Center;
            if (a is CircleCollider2D c1 && b is CircleCollider2D c2)
            {
                float r = c1.WorldRadius + c2.WorldRadius;
                return (ca - cb).sqrMagnitude <= r * r;
            }
            if (a is CircleCollider2D c && b is BoxCollider2D box)
            {
                var h = box.HalfSize;
                var closest = new Vector2(Mathf.Clamp(ca.x, cb.x - h.x, cb.x + h.x), Mathf.Clamp(ca.y, cb.y - h.y, cb.y + h.y));
                float r = c.WorldRadius;
                return (ca - closest).sqrMagnitude <= r * r;
            }
            if (a is BoxCollider2D b1 && b is BoxCollider2D b2)
            {
                // Boxes stay axis-aligned here and ignore rotation, unlike Unity's BoxCollider2D,
                // which turns with its transform.
                Vector2 h1 = b1.HalfSize, h2 = b2.HalfSize;
                return Math.Abs(ca.x - cb.x) <= h1.x + h2.x && Math.Abs(ca.y - cb.y) <= h1.y + h2.y;
            }
            return false;
        }

        internal static void Run()
        {
            var colliders = Engine.live.OfType<Collider2D>().Where(c => !c.isDead && c.onEnabled).ToArray();
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Unity sends trigger messages only when one of the pair has a Rigidbody2D;
                    // this stub needs none, only that either collider is a trigger.
                    if (a.go == b.go || !(a.isTrigger || b.isTrigger) || !Overlap(a, b)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (!touching.Contains(key)) entered.Add((a, b));
                }
            touching = now;
            // Only OnTriggerEnter2D is sent; Unity also sends Stay and Exit messages.
            foreach (var (a, b) in entered)
            {
                if (a.isDead || b.isDead) continue;
                Engine.SendToAll(a.go, "OnTriggerEnter2D", b);
                if (a.isDead || b.isDead) continue;
                Engine.SendToAll(b.go, "OnTriggerEnter2D", a);
            }
        }
    }
}
