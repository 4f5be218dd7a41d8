// A plain stand-in for the Unity engine's physics (not Unity's code): box and sphere colliders at
// their transforms, gravity that stops on static colliders, OnCollisionEnter when two colliders
// start to touch, overlap and ray queries. Host.cs steps it after each FixedUpdate.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        const float Skin = 0.01f;

        /// <summary>
        /// Colliders here are boxes aligned to the world axes or spheres centred on the transform,
        /// and rotation is ignored, unlike Unity, where a BoxCollider turns with its object.
        /// </summary>
        internal virtual Vector3 Extents => Vector3.zero;
        internal Vector3 Center => transform.position;
        internal Vector3 Min => Center - Extents;
        internal Vector3 Max => Center + Extents;
        internal bool IsSphere => this is SphereCollider;

        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r)
                        return r;
                return null;
            }
        }

        static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max) =>
            new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));

        internal bool Touches(Collider other) => IsSphere && other.IsSphere
            ? Vector3.Distance(Center, other.Center) <= Extents.x + other.Extents.x + Skin
            : IsSphere ? other.TouchesSphere(Center, Extents.x)
            : other.IsSphere ? TouchesSphere(other.Center, other.Extents.x)
            : Min.x <= other.Max.x + Skin && other.Min.x <= Max.x + Skin && Min.y <= other.Max.y + Skin
              && other.Min.y <= Max.y + Skin && Min.z <= other.Max.z + Skin && other.Min.z <= Max.z + Skin;

        internal bool TouchesSphere(Vector3 center, float radius) => IsSphere
            ? Vector3.Distance(Center, center) <= Extents.x + radius + Skin
            : Vector3.Distance(Clamp(center, Min, Max), center) <= radius + Skin;

        internal bool Contains(Vector3 p) => IsSphere ? Vector3.Distance(p, Center) < Extents.x : Clamp(p, Min, Max) == p;

        // Distance along a ray to this collider, or -1 when the ray misses it.
        internal float RayDistance(Vector3 origin, Vector3 dir)
        {
            // A SphereCollider goes through this same box test, so a ray that only crosses a
            // corner of its bounding cube still counts as a hit, which Unity would not report.
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
            float[] lo = { Min.x, Min.y, Min.z }, hi = { Max.x, Max.y, Max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return -1;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Vector3(r, r, r);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 Extents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) / 2;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only "Default" (0) and "Ground" (8) are known here, so any other name gives -1, whereas
        /// Unity also knows built-in layers such as "Water" (4) and "UI" (5) and those named in the
        /// project.
        /// </summary>
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 }, { "Ground", 8 } };
        public static int NameToLayer(string name) => layers.TryGetValue(name, out int layer) ? layer : -1;
        public static int GetMask(params string[] names) => names.Sum(n => 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] All() => Host.Live().SelectMany(g => g.components.OfType<Collider>()).ToArray();

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            All().Where(c => c.TouchesSphere(position, radius)).ToArray();

        /// <summary>The nearest collider on layerMask's layers that the ray meets within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction / direction.magnitude;
            float best = float.MaxValue;
            foreach (Collider c in All())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || c.Contains(origin))
                    continue;
                float d = c.RayDistance(origin, dir);
                if (d >= 0 && d <= maxDistance && d < best)
                {
                    best = d;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = origin + dir * d };
                }
            }
            return best < float.MaxValue;
        }

        internal static void Reset() => touching.Clear();

        internal static void Step(float dt)
        {
            Collider[] all = All();
            foreach (Rigidbody body in Host.Live().Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null))
                Move(body, all, dt);

            all = All();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.Body, rb = b.Body;
                    if ((ra == null && rb == null) || ra == rb || !a.Touches(b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    Host.Call(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, collider = b });
                    Host.Call(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, collider = a });
                }
            touching = now;
        }

        // Falls under gravity until it rests on a collider that has no Rigidbody and that it came
        // down onto (one beside it, such as an enemy or a shot, is no floor).
        static void Move(Rigidbody body, Collider[] all, float dt)
        {
            if (body.useGravity)
                body.velocity = body.velocity + gravity * dt;
            if (body.velocity == Vector3.zero)
                return;
            Transform t = body.transform;
            Collider[] own = body.gameObject.components.OfType<Collider>().ToArray();
            float[] bottom = own.Select(c => c.Min.y).ToArray();
            t.position = t.position + body.velocity * dt;
            if (body.velocity.y >= 0)
                return;
            // Only a collider without a Rigidbody under a falling body stops it; rising or
            // sideways motion and other rigidbodies pass through, whereas Unity's colliders block
            // in every direction.
            for (int i = 0; i < own.Length; i++)
                foreach (Collider ground in all.Where(c => c.Body == null && c.Max.y <= bottom[i] + 1e-3f && own[i].Touches(c)))
                {
                    Vector3 p = t.position;
                    t.position = new Vector3(p.x, p.y + ground.Max.y - own[i].Min.y, p.z);
                    body.velocity = Vector3.zero;
                }
        }
    }
}
