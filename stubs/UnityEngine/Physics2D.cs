// Stand-in for Unity: 2D colliders, rigidbodies and point queries. Physics is not simulated; contacts come
// from Engine.Collide and Engine.Trigger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        internal virtual Vector3 Size { get { return Vector3.one; } }
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position, Vector3.Scale(Size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 1)));
            }
        }
        internal virtual bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector3 Size { get { return new Vector3(size.x, size.y, 0); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Vector3 Size { get { return new Vector3(radius * 2, radius * 2, 0); } }
        internal override bool OverlapPoint(Vector2 p) { Bounds b = bounds; return Vector2.Distance(b.center, p) <= b.extents.x; }
    }

    public class Collision2D
    {
        internal Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>Every force added, in order (the stand-in's record of what the physics engine was given).</summary>
        public readonly List<Vector2> forcesAdded = new List<Vector2>();
        public bool isKinematic { get; set; }
        public Vector2 velocity { get; set; }
        public void AddForce(Vector2 force) { forcesAdded.Add(force); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: the first enabled collider of an active object that holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return RaycastAll(origin, direction).FirstOrDefault();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            return Engine.objects.ToArray().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>())
                .Where(c => c.enabled && !c.destroyed && c.OverlapPoint(origin))
                .Select(c => new RaycastHit2D { collider = c }).ToArray();
        }
    }
}
