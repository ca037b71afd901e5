// A plain stand-in for Unity's 2D physics, not Unity: bodies, axis-aligned colliders, two joints,
// ray and circle queries and trigger messages. No real solver.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public enum CapsuleDirection2D
    {
        Vertical,
        Horizontal
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);

        /// <summary>
        /// Divides by mass, while Unity divides torque by the body's rotational inertia, so the
        /// spin here does not depend on the collider's size or shape.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        internal virtual Vector2 Extents => Vector2.zero;

        /// <summary>The axis-aligned box from position, offset and size times the object's scale.</summary>
        internal void Box(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector3 p = transform.position;
            Vector2 centre = new Vector2(p.x + offset.x * s.x, p.y + offset.y * s.y);
            Vector2 half = new Vector2(Extents.x * Mathf.Abs(s.x), Extents.y * Mathf.Abs(s.y));
            min = centre - half;
            max = centre + half;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 Extents => size / 2;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        public CapsuleDirection2D direction { get; set; }
        internal override Vector2 Extents => size / 2;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Queries and push-outs treat the circle as a square of side 2 × radius, so points near
        /// its corners count as inside, while Unity's round collider would miss them.
        /// </summary>
        internal override Vector2 Extents => new Vector2(radius, radius);
    }

    /// <summary>Keeps its offset; takes part in no query.</summary>
    public class EdgeCollider2D : Collider2D
    {
    }

    /// <summary>Keeps its body at the offset it had from connectedBody when it took hold.</summary>
    public class FixedJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        internal Vector3? hold;
    }

    /// <summary>With maxDistanceOnly, keeps its body within distance of the connected body's anchor.</summary>
    public class DistanceJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public Vector2 connectedAnchor { get; set; }
        public float distance { get; set; }
        public bool maxDistanceOnly { get; set; }
        public bool enableCollision { get; set; }
        public bool autoConfigureDistance { get; set; } = true;
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static bool queriesStartInColliders { get; set; } = true;
        public static Vector2 gravity => new Vector2(0, -9.81f);

        internal static void Reset()
        {
            touching.Clear();
            queriesStartInColliders = true;
        }

        private static List<Collider2D> Colliders(int layerMask = ~0) => Host.Live()
            .Where(o => (layerMask & (1 << o.layer)) != 0)
            .SelectMany(o => o.GetComponents<Collider2D>())
            .Where(c => c.enabled && c is not EdgeCollider2D).ToList();

        private static bool IsDynamic(Rigidbody2D body) => body && !body.isKinematic;

        /// <summary>The nearest collider on the mask's layers that the ray meets within distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = default;
            foreach (Collider2D c in Colliders(layerMask))
            {
                c.Box(out Vector2 min, out Vector2 max);
                bool inside = origin.x > min.x && origin.x < max.x && origin.y > min.y && origin.y < max.y;
                if (inside && !queriesStartInColliders)
                {
                    continue;
                }
                float near = 0, far = distance;
                Vector2 normal = -d;
                for (int axis = 0; axis < 2; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, v = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                    if (Mathf.Abs(v) < 1e-6f)
                    {
                        if (o < lo || o > hi)
                        {
                            far = -1;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        normal = axis == 0 ? new Vector2(-Mathf.Sign(v), 0) : new Vector2(0, -Mathf.Sign(v));
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && (!best.collider || near < best.distance))
                {
                    best = new RaycastHit2D { collider = c, point = origin + d * near, normal = normal, distance = near };
                }
            }
            return best;
        }

        /// <summary>A collider on the mask's layers within radius of the point.</summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            Colliders(layerMask).FirstOrDefault(c =>
            {
                c.Box(out Vector2 min, out Vector2 max);
                Vector2 nearest = new Vector2(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y));
                return (nearest - point).magnitude <= radius;
            });

        private static bool Overlap(Collider2D a, Collider2D b, out Vector2 depth)
        {
            a.Box(out Vector2 aMin, out Vector2 aMax);
            b.Box(out Vector2 bMin, out Vector2 bMax);
            depth = new Vector2(Math.Min(aMax.x, bMax.x) - Math.Max(aMin.x, bMin.x), Math.Min(aMax.y, bMax.y) - Math.Max(aMin.y, bMin.y));
            return depth.x >= 0 && depth.y >= 0;
        }

        /// <summary>One fixed step: forces, gravity, drag, frozen axes, moves, push-outs, joints, triggers.</summary>
        internal static void Simulate()
        {
            float dt = Time.fixedDeltaTime;
            List<Collider2D> colliders = Colliders();
            // Only colliders without a dynamic body block dynamic bodies, so two dynamic bodies
            // pass through each other here, unlike in Unity.
            List<Collider2D> solid = colliders.Where(c => !c.isTrigger && !IsDynamic(c.GetComponent<Rigidbody2D>())).ToList();
            // Kinematic bodies never move here, while Unity moves a kinematic body by its velocity
            // on each step.
            foreach (Rigidbody2D body in Host.Live().Select(o => o.GetComponent<Rigidbody2D>()).Where(IsDynamic).ToList())
            {
                Vector2 v = (body.velocity + gravity * body.gravityScale * dt) / (1 + dt * body.drag);
                v.x = body.constraints.HasFlag(RigidbodyConstraints2D.FreezePositionX) ? 0 : v.x;
                v.y = body.constraints.HasFlag(RigidbodyConstraints2D.FreezePositionY) ? 0 : v.y;
                if (!body.constraints.HasFlag(RigidbodyConstraints2D.FreezeRotation))
                {
                    body.transform.Rotate(new Vector3(0, 0, body.angularVelocity * dt));
                }
                body.transform.position += (Vector3)(v * dt);
                foreach (Collider2D own in body.GetComponents<Collider2D>().Where(c => !c.isTrigger && colliders.Contains(c)))
                {
                    foreach (Collider2D other in solid.Where(c => c.gameObject != body.gameObject))
                    {
                        if (!Overlap(own, other, out Vector2 depth) || depth.x <= 0 || depth.y <= 0)
                        {
                            continue;
                        }
                        Vector2 away = (Vector2)(own.transform.position - other.transform.position);
                        if (depth.x < depth.y)
                        {
                            body.transform.position += new Vector3(Mathf.Sign(away.x) * depth.x, 0, 0);
                            v.x = 0;
                        }
                        else
                        {
                            body.transform.position += new Vector3(0, Mathf.Sign(away.y) * depth.y, 0);
                            v.y = 0;
                        }
                    }
                }
                body.velocity = v;
            }
            foreach (GameObject o in Host.Live())
            {
                Rigidbody2D body = o.GetComponent<Rigidbody2D>();
                foreach (FixedJoint2D joint in o.GetComponents<FixedJoint2D>())
                {
                    if (!joint.enabled || !joint.connectedBody || !body)
                    {
                        joint.hold = null;
                        continue;
                    }
                    Vector3 anchor = joint.connectedBody.transform.position;
                    joint.hold ??= o.transform.position - anchor;
                    // Only position is held and rotation is left free, whereas Unity's
                    // FixedJoint2D also keeps the relative angle.
                    o.transform.position = anchor + joint.hold.Value;
                    body.velocity = joint.connectedBody.velocity;
                }
                // Only max-distance-only joints with a connected body act. autoConfigureDistance
                // and autoConfigureConnectedAnchor are ignored, so distance stays as set (0 unless
                // assigned) instead of being measured at start as in Unity. A joint without
                // connectedBody does nothing here, while Unity ties it to a world point.
                foreach (DistanceJoint2D joint in o.GetComponents<DistanceJoint2D>().Where(j => j.enabled && j.maxDistanceOnly && j.connectedBody && body))
                {
                    Vector2 anchor = joint.connectedBody.transform.TransformPoint(joint.connectedAnchor);
                    Vector2 rope = (Vector2)o.transform.position - anchor;
                    if (rope.magnitude > joint.distance)
                    {
                        o.transform.position = anchor + rope.normalized * joint.distance;
                        float outward = Vector2.Dot(body.velocity, rope.normalized);
                        body.velocity -= rope.normalized * Math.Max(outward, 0);
                    }
                }
            }
            SendTriggers(colliders);
        }

        private static void SendTriggers(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Any trigger overlap counts, even when neither object has a Rigidbody2D,
                    // while Unity sends trigger messages only when one of them has a body. No
                    // OnTriggerStay2D or collision messages are ever sent.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Overlap(a, b, out _))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList())
            {
                Tell(a, b, "OnTriggerEnter2D");
            }
            foreach (var (a, b) in touching.Except(now).ToList())
            {
                Tell(a, b, "OnTriggerExit2D");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Tell(Collider2D a, Collider2D b, string message)
        {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self && self.gameObject.activeInHierarchy)
                {
                    // Skips disabled MonoBehaviours, while Unity also sends trigger messages to
                    // disabled ones.
                    foreach (MonoBehaviour m in self.gameObject.GetComponents<MonoBehaviour>().Where(m => m.enabled))
                    {
                        Host.Send(m, message, other);
                    }
                }
            }
        }
    }
}
