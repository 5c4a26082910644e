// Stand-in for the Unity engine (UnityEngine): 2D rigidbodies, colliders, joints, collisions and physics queries.
// Written from the calls in src/. No simulation: nothing moves on its own and no contacts are generated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1,
    }

    public enum CollisionDetectionMode2D
    {
        Discrete = 0,
        Continuous = 1,
    }

    /// <summary>A body that keeps velocity and pose; forces change its velocity, nothing integrates it.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public CollisionDetectionMode2D collisionDetectionMode;

        /// <summary>The xy of transform.position.</summary>
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>The z angle of the transform, in degrees.</summary>
        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.rotation = Quaternion.Euler(e.x, e.y, value);
            }
        }

        /// <summary>Force: velocity += F / mass * fixed step. Impulse: velocity += F / mass. Ignored when kinematic or not simulated.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic || !simulated)
            {
                return;
            }
            float scale = mode == ForceMode2D.Impulse ? 1f / mass : Time.fixedDeltaTime / mass;
            velocity = velocity + force * scale;
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            // The position argument is ignored, so the force only changes velocity, as AddForce
            // does. In Unity, a force applied away from the centre of mass also adds torque.
            AddForce(force, mode);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (isKinematic || !simulated)
            {
                return;
            }
            // The change is divided by mass. Unity divides by the body's rotational inertia
            // instead.
            angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
        }

        public void MovePosition(Vector2 position)
        {
            // The transform moves at once. In Unity, MovePosition takes effect during the next
            // physics step.
            this.position = position;
        }

        public void MoveRotation(float angle)
        {
            // The rotation is set at once. In Unity, MoveRotation takes effect during the next
            // physics step.
            rotation = angle;
        }
    }

    /// <summary>Base of the 2D colliders. A bare Collider2D has no shape.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        internal Vector2 WorldCenter
        {
            // The offset is added as it stands. Unity scales and rotates the offset with the
            // transform.
            get { return (Vector2)transform.position + offset; }
        }

        internal virtual bool OverlapsCircle(Vector2 center, float radius)
        {
            return false;
        }

        /// <summary>Sweeps a circle of the given radius (0 for a ray) along unit direction dir.</summary>
        internal virtual bool Cast(Vector2 origin, Vector2 dir, float radius, float maxDistance, out RaycastHit2D hit)
        {
            hit = default(RaycastHit2D);
            return false;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        internal override bool OverlapsCircle(Vector2 center, float r)
        {
            float sum = WorldRadius + r;
            return (center - WorldCenter).sqrMagnitude <= sum * sum;
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float castRadius, float maxDistance, out RaycastHit2D hit)
        {
            hit = default(RaycastHit2D);
            Vector2 c = WorldCenter;
            float r = WorldRadius;
            float R = r + castRadius;
            Vector2 m = origin - c;
            float cc = Vector2.Dot(m, m) - R * R;
            if (cc <= 0f)
            {
                hit = new RaycastHit2D(this, origin, -dir, 0f);
                return true;
            }
            float b = Vector2.Dot(m, dir);
            if (b > 0f)
            {
                return false;
            }
            float disc = b * b - cc;
            if (disc < 0f)
            {
                return false;
            }
            float t = -b - Mathf.Sqrt(disc);
            if (t > maxDistance)
            {
                return false;
            }
            Vector2 centroid = origin + dir * t;
            Vector2 normal = (centroid - c).normalized;
            hit = new RaycastHit2D(this, c + normal * r, normal, t);
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Vector2 WorldHalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) * 0.5f, Mathf.Abs(size.y * s.y) * 0.5f);
            }
        }

        internal override bool OverlapsCircle(Vector2 center, float r)
        {
            Vector2 c = WorldCenter;
            Vector2 h = WorldHalfSize;
            float dx = Mathf.Max(Mathf.Abs(center.x - c.x) - h.x, 0f);
            float dy = Mathf.Max(Mathf.Abs(center.y - c.y) - h.y, 0f);
            return dx * dx + dy * dy <= r * r;
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float castRadius, float maxDistance, out RaycastHit2D hit)
        {
            hit = default(RaycastHit2D);
            Vector2 c = WorldCenter;
            // The box stays aligned to the world axes whatever the transform's rotation. Unity's
            // box turns with its transform.
            Vector2 h = WorldHalfSize + new Vector2(castRadius, castRadius);
            Vector2 min = c - h;
            Vector2 max = c + h;
            if (origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y)
            {
                hit = new RaycastHit2D(this, origin, -dir, 0f);
                return true;
            }
            float tEnter = float.NegativeInfinity;
            float tExit = float.PositiveInfinity;
            Vector2 normal = Vector2.zero;
            if (!Slab(origin.x, dir.x, min.x, max.x, ref tEnter, ref tExit, new Vector2(-1f, 0f), new Vector2(1f, 0f), ref normal)
                || !Slab(origin.y, dir.y, min.y, max.y, ref tEnter, ref tExit, new Vector2(0f, -1f), new Vector2(0f, 1f), ref normal))
            {
                return false;
            }
            if (tEnter < 0f || tEnter > tExit || tEnter > maxDistance)
            {
                return false;
            }
            Vector2 centroid = origin + dir * tEnter;
            hit = new RaycastHit2D(this, centroid - normal * castRadius, normal, tEnter);
            return true;
        }

        private static bool Slab(float o, float d, float min, float max, ref float tEnter, ref float tExit,
            Vector2 minNormal, Vector2 maxNormal, ref Vector2 normal)
        {
            if (Mathf.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d;
            float t2 = (max - o) / d;
            Vector2 n1 = minNormal;
            if (t1 > t2)
            {
                float tmp = t1;
                t1 = t2;
                t2 = tmp;
                n1 = maxNormal;
            }
            if (t1 > tEnter)
            {
                tEnter = t1;
                normal = n1;
            }
            if (t2 < tExit)
            {
                tExit = t2;
            }
            return true;
        }
    }

    public struct JointAngleLimits2D
    {
        public float min { get; set; }
        public float max { get; set; }
    }

    /// <summary>Holds its settings only; it constrains nothing.</summary>
    public class HingeJoint2D : Component
    {
        public JointAngleLimits2D limits;
        public bool useLimits;
        public Rigidbody2D connectedBody;
    }

    public struct ContactPoint2D
    {
        public ContactPoint2D(Vector2 point, Vector2 normal)
        {
            this.point = point;
            this.normal = normal;
        }

        public Vector2 point { get; }
        public Vector2 normal { get; }
    }

    /// <summary>What OnCollisionEnter2D receives; built by whoever delivers the collision.</summary>
    public class Collision2D
    {
        /// <param name="collider">The collider that was hit (the other object's).</param>
        /// <param name="otherCollider">The receiving object's own collider.</param>
        public Collision2D(Collider2D collider, ContactPoint2D[] contacts, Collider2D otherCollider = null)
        {
            this.collider = collider;
            this.contacts = contacts ?? new ContactPoint2D[0];
            this.otherCollider = otherCollider;
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public ContactPoint2D[] contacts { get; }
        public Vector2 relativeVelocity { get; set; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }
    }

    public struct RaycastHit2D
    {
        public RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Vector2 normal { get; }
        public float distance { get; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody2D rigidbody
        {
            get { return collider != null ? collider.attachedRigidbody : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    /// <summary>Queries over the enabled colliders of active GameObjects, and the ignored-pair record.</summary>
    public static class Physics2D
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = CastAll(origin, direction, 0f, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return CastAll(origin, direction, radius, distance, layerMask);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (c.OverlapsCircle(point, radius))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        /// <summary>Records (or clears) an unordered pair; nothing else uses it.</summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null)
            {
                return;
            }
            if (ignore)
            {
                ignoredPairs.Add(Key(collider1, collider2));
            }
            else
            {
                ignoredPairs.Remove(Key(collider1, collider2));
            }
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            if (collider1 == null || collider2 == null)
            {
                return false;
            }
            return ignoredPairs.Contains(Key(collider1, collider2));
        }

        internal static void ResetState()
        {
            ignoredPairs.Clear();
        }

        private static (int, int) Key(Collider2D a, Collider2D b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        private static List<Collider2D> Colliders(int layerMask)
        {
            List<Collider2D> result = new List<Collider2D>();
            foreach (GameObject go in Engine.Objects)
            {
                if (go == null || !go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0)
                {
                    continue;
                }
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c != null && c.enabled)
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        private static RaycastHit2D[] CastAll(Vector2 origin, Vector2 direction, float radius, float distance, int layerMask)
        {
            Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Colliders(layerMask))
            {
                RaycastHit2D hit;
                if (c.Cast(origin, dir, radius, distance, out hit))
                {
                    hits.Add(hit);
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
