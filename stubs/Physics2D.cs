// A plain stand-in for the engine's 2D physics, not the engine itself: gravity, velocity, resting
// on static ground and trigger messages, with every collider taken as an unrotated box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    /// <summary>A body of mass 1.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        internal Vector2 force;

        /// <summary>An impulse changes the velocity at once; a force acts over the next step.</summary>
        public void AddForce(Vector2 f, ForceMode2D mode)
        {
            if (mode == ForceMode2D.Impulse) velocity += f; else force += f;
        }
    }

    /// <summary>A box of size and offset, scaled and mirrored with its object.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
        public bool isTrigger;

        Vector2 centre => (Vector2)transform.position + new Vector2(offset.x * transform.lossyScale.x, offset.y * transform.lossyScale.y);
        Vector2 half => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
        internal Vector2 min => centre - half;
        internal Vector2 max => centre + half;

        internal bool Overlaps(Collider2D o) => min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y;

        internal float Distance(Vector2 p) =>
            new Vector2(Math.Max(Math.Max(min.x - p.x, p.x - max.x), 0), Math.Max(Math.Max(min.y - p.y, p.y - max.y), 0)).magnitude;
    }

    public class BoxCollider2D : Collider2D { }
    public class CapsuleCollider2D : Collider2D { }
    public class PolygonCollider2D : Collider2D { }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Engine.Active().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>An enabled collider on a layer of the mask within the radius of the point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) =>
            Colliders().FirstOrDefault(c => (layerMask.value & 1 << c.gameObject.layer) != 0 && c.Distance(point) <= radius);

        static bool Under(Transform t, Transform p)
        {
            for (; !(t is null); t = t.up)
                if (t == p) return true;
            return false;
        }

        internal static void Step()
        {
            List<Collider2D> colliders = Colliders();
            List<Collider2D> ground = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody2D>() == null).ToList();
            foreach (Rigidbody2D rb in Engine.Active().Select(g => g.GetComponent<Rigidbody2D>()).Where(rb => rb != null))
            {
                rb.velocity += (new Vector2(0, -9.81f * rb.gravityScale) + rb.force) * Time.deltaTime;
                rb.force = new Vector2(0, 0);
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
                // A falling body comes to rest on top of the static ground.
                foreach (Collider2D c in colliders.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
                    foreach (Collider2D g in ground.Where(g => rb.velocity.y <= 0 && c.Overlaps(g)))
                    {
                        rb.transform.position += new Vector3(0, g.max.y - c.min.y, 0);
                        rb.velocity = new Vector2(rb.velocity.x, 0);
                    }
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && !Under(a.transform, b.transform) && !Under(b.transform, a.transform) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)) && !touching.Contains((b, a))) entered.Add((a, b));
                    }
                }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Tell(a, b);
                Tell(b, a);
            }
        }

        static void Tell(Collider2D to, Collider2D other) =>
            to.gameObject.components.OfType<MonoBehaviour>().Where(m => m.live).ToList().ForEach(m => m.Send("OnTriggerEnter2D", other));
    }
}
