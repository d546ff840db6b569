// Stand-in for the Unity engine: plain 2D physics. Bodies integrate forces, gravity and drag; colliders are
// axis-aligned boxes; a dynamic body is pushed out of solid colliders, rests on what it lands on and moves along
// with it; touching and overlapping send the collision and trigger messages. Joints are held, not simulated, but
// for one: a body pinned where it stands (a HingeJoint2D with no connected body) and free to turn is a lever that
// turns about its pivot when another body walks into it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    /// <summary>
    /// Empty here, and nothing in this file reads a collider's sharedMaterial, so friction and
    /// bounciness play no part, unlike Unity.
    /// </summary>
    public class PhysicsMaterial2D : Object { }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;
        public RigidbodyConstraints2D constraints;
        [NonSerialized] internal Vector2 force;
        [NonSerialized] internal float torque;
        [NonSerialized] internal Collider2D support;

        public void AddForce(Vector2 f) { force += f; }
        public void AddTorque(float t) { torque += t; }
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        /// <summary>
        /// The box comes from position, lossyScale and offset alone, so a rotated collider keeps an
        /// upright box, unlike Unity, where a BoxCollider2D turns with its transform.
        /// </summary>
        internal Vector2 Min { get { return Center - Half; } }
        internal Vector2 Max { get { return Center + Half; } }
        internal Vector2 Center { get { Vector3 s = transform.lossyScale; return (Vector2)transform.position + new Vector2(offset.x * s.x, offset.y * s.y); } }
        internal Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y)) / 2; } }

        internal bool Overlaps(Collider2D other, float margin)
        {
            Vector2 a0 = Min, a1 = Max, b0 = other.Min, b1 = other.Max;
            return a0.x < b1.x + margin && b0.x < a1.x + margin && a0.y < b1.y + margin && b0.y < a1.y + margin;
        }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>
    /// Uses the same size box as any other collider here, unlike Unity, where its shape comes from
    /// its points.
    /// </summary>
    public class PolygonCollider2D : Collider2D { }

    public class SurfaceEffector2D : Behaviour
    {
        public float speed;
        public float forceScale = 0.1f;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public class DistanceJoint2D : Joint2D { }

    public class HingeJoint2D : Joint2D { }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float contactMargin = 0.02f;
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> triggers = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Component c in Engine.components)
                if (c is Collider2D col && col && col.enabled && col.gameObject.inScene && col.gameObject.activeInHierarchy) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (Component c in Engine.components)
                if (c is Rigidbody2D b && b && b.gameObject.inScene && b.gameObject.activeInHierarchy && b.bodyType != RigidbodyType2D.Static) bodies.Add(b);

            Dictionary<Rigidbody2D, Vector3> start = new Dictionary<Rigidbody2D, Vector3>();
            foreach (Rigidbody2D b in bodies)
            {
                start[b] = b.transform.position;
                Integrate(b, dt);
            }
            foreach (Rigidbody2D b in bodies)
                if (b.bodyType == RigidbodyType2D.Dynamic && !Held(b)) Resolve(b, colliders);
            // what rests on a body moves along with it
            foreach (Rigidbody2D b in bodies)
                if (b.support && b.support.attachedRigidbody is Rigidbody2D under && under != b && start.TryGetValue(under, out Vector3 before))
                    b.transform.position += under.transform.position - before;

            Contacts(colliders);
        }

        static void Integrate(Rigidbody2D b, float dt)
        {
            if (b.bodyType == RigidbodyType2D.Dynamic)
            {
                foreach (Component c in b.gameObject.components)
                    if (c is ConstantForce2D cf && cf.enabled) b.force += cf.force;
                b.velocity += (b.force / b.mass + gravity * b.gravityScale) * dt;
                b.velocity *= 1 / (1 + b.drag * dt);
                // Torque is divided by mass here, unlike Unity, which divides it by the body's
                // rotational inertia.
                b.angularVelocity += b.torque / b.mass * dt;
                b.angularVelocity *= 1 / (1 + b.angularDrag * dt);
            }
            b.force = Vector2.zero;
            b.torque = 0;
            if ((b.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) b.velocity.x = 0;
            if ((b.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) b.velocity.y = 0;
            if ((b.constraints & RigidbodyConstraints2D.FreezeRotation) != 0) b.angularVelocity = 0;
            if (Pinned(b)) b.velocity = Vector2.zero;
            b.transform.position += (Vector3)(b.velocity * dt);
            if (b.angularVelocity != 0) b.transform.rotation = Quaternion.Euler(0, 0, b.angularVelocity * dt) * b.transform.rotation;
        }

        static void Resolve(Rigidbody2D b, List<Collider2D> colliders)
        {
            b.support = null;
            foreach (Collider2D own in colliders)
            {
                if (own.isTrigger || own.attachedRigidbody != b) continue;
                foreach (Collider2D other in colliders)
                {
                    Rigidbody2D otherBody = other.attachedRigidbody;
                    if (other.isTrigger || otherBody == b || !own.Overlaps(other, 0)) continue;
                    bool otherMoves = otherBody != null && otherBody.bodyType == RigidbodyType2D.Dynamic && !Held(otherBody);
                    Vector2 a0 = own.Min, a1 = own.Max, o0 = other.Min, o1 = other.Max;
                    float dx = Math.Min(a1.x - o0.x, o1.x - a0.x), dy = Math.Min(a1.y - o0.y, o1.y - a0.y);
                    if (dy <= dx)
                    {
                        if (own.Center.y >= other.Center.y)
                        {
                            b.transform.position += new Vector3(0, o1.y - a0.y, 0);
                            if (b.velocity.y < 0) b.velocity.y = otherBody != null ? Math.Min(0, otherBody.velocity.y) : 0;
                            b.support = other;
                            if (other.GetComponent<SurfaceEffector2D>() is SurfaceEffector2D effector && effector.enabled)
                                b.velocity.x += (effector.speed - b.velocity.x) * Mathf.Clamp01(effector.forceScale);
                            else
                                b.velocity.x = 0;
                        }
                        else if (!otherMoves)
                        {
                            b.transform.position -= new Vector3(0, a1.y - o0.y, 0);
                            if (b.velocity.y > 0) b.velocity.y = 0;
                        }
                    }
                    else
                    {
                        float side = own.Center.x < other.Center.x ? -1 : 1;
                        // a lever's top goes the way it is pushed, as far as the pusher walked into it
                        if (otherBody != null && Pinned(otherBody) && (otherBody.constraints & RigidbodyConstraints2D.FreezeRotation) == 0)
                            otherBody.transform.rotation = Quaternion.Euler(0, 0, (float)(side * dx / (2 * other.Half.y) * 180 / Math.PI)) * otherBody.transform.rotation;
                        b.transform.position += new Vector3(side * dx * (otherMoves ? otherBody.mass / (b.mass + otherBody.mass) : 1), 0, 0);
                        if (b.velocity.x * side >= 0) continue;
                        if (!otherMoves) b.velocity.x = 0;
                        else b.velocity.x = otherBody.velocity.x = (b.mass * b.velocity.x + otherBody.mass * otherBody.velocity.x) / (b.mass + otherBody.mass);
                    }
                }
            }
        }

        static bool Pinned(Rigidbody2D b)
        {
            return b.GetComponent<HingeJoint2D>() is HingeJoint2D hinge && hinge.enabled && hinge.connectedBody == null;
        }

        /// <summary>A body that stays where it is: its position frozen, or pinned.</summary>
        static bool Held(Rigidbody2D b)
        {
            return (b.constraints & RigidbodyConstraints2D.FreezePosition) == RigidbodyConstraints2D.FreezePosition || Pinned(b);
        }

        static void Contacts(List<Collider2D> colliders)
        {
            HashSet<(Collider2D, Collider2D)> nowContacts = new HashSet<(Collider2D, Collider2D)>();
            HashSet<(Collider2D, Collider2D)> nowTriggers = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders)
            {
                Rigidbody2D body = a.attachedRigidbody;
                if (body == null) continue;
                foreach (Collider2D b in colliders)
                {
                    // Pairs any collider that has a body with any other, so a kinematic body
                    // touching a static or kinematic one still gets collision messages, unlike
                    // Unity, which by default sends none for those pairs.
                    if (b == a || b.attachedRigidbody == body) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!a.Overlaps(b, trigger ? 0 : contactMargin)) continue;
                    var pair = a.GetHashCode() < b.GetHashCode() ? (a, b) : (b, a);
                    (trigger ? nowTriggers : nowContacts).Add(pair);
                }
            }
            Send(contacts, nowContacts, "OnCollisionEnter2D", "OnCollisionStay2D", "OnCollisionExit2D");
            Send(triggers, nowTriggers, "OnTriggerEnter2D", null, "OnTriggerExit2D");
            contacts = nowContacts;
            triggers = nowTriggers;
        }

        static void Send(HashSet<(Collider2D, Collider2D)> before, HashSet<(Collider2D, Collider2D)> now, string enter, string stay, string exit)
        {
            foreach (var pair in now)
            {
                string message = before.Contains(pair) ? stay : enter;
                if (message == null) continue;
                Message(pair.Item1, pair.Item2, message);
                Message(pair.Item2, pair.Item1, message);
            }
            foreach (var pair in before)
                if (!now.Contains(pair))
                {
                    Message(pair.Item1, pair.Item2, exit);
                    Message(pair.Item2, pair.Item1, exit);
                }
        }

        static void Message(Collider2D to, Collider2D other, string message)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            object argument = message.Contains("Collision") ? new Collision2D { collider = other, otherCollider = to } : (object)other;
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            Rigidbody2D body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            // Disabled behaviours are skipped for collision messages too, unlike Unity, which
            // sends collision events to disabled MonoBehaviours.
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled) Engine.Call(mb, message, argument);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 d = direction.normalized;
            foreach (Collider2D c in Colliders())
            {
                Vector2 min = c.Min, max = c.Max;
                float enter = 0, leave = distance;
                if (!Slab(origin.x, d.x, min.x, max.x, ref enter, ref leave) || !Slab(origin.y, d.y, min.y, max.y, ref enter, ref leave)) continue;
                hits.Add(new RaycastHit2D { collider = c, distance = enter, point = origin + d * enter });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Slab(float start, float dir, float min, float max, ref float enter, ref float leave)
        {
            if (Math.Abs(dir) < 1e-6f) return start >= min && start <= max;
            float t0 = (min - start) / dir, t1 = (max - start) / dir;
            enter = Math.Max(enter, Math.Min(t0, t1));
            leave = Math.Min(leave, Math.Max(t0, t1));
            return enter <= leave;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Colliders())
            {
                Vector2 min = c.Min, max = c.Max;
                Vector2 nearest = new Vector2(Math.Clamp(point.x, min.x, max.x), Math.Clamp(point.y, min.y, max.y));
                if (Vector2.Distance(nearest, point) <= radius) found.Add(c);
            }
            return found.ToArray();
        }
    }
}
