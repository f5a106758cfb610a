// Stand-in for the Unity engine's physics (UnityEngine): colliders are boxes in world space, bodies
// move by their velocity with no gravity and no collision response, and each frame the pairs that begin
// or end overlapping send the trigger and collision messages. Own code, written from the scripts' calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);

        // The body on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
                }
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Only the position and center are used, so the box ignores the transform's rotation,
        /// unlike Unity, whose bounds enclose the rotated box.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(2 * radius, height, 2 * radius));

        // Moves, then tells this object's scripts of each solid collider it touches.
        public void Move(Vector3 motion)
        {
            // The full motion is applied even into solid colliders, unlike Unity's Move, which
            // stops the controller against them.
            transform.position += motion;
            foreach (var other in Physics.Live().Where(c => c != this && !c.isTrigger && c.bounds.Intersects(bounds)))
            {
                var hit = new ControllerColliderHit { controller = this, collider = other, point = other.ClosestPoint(transform.position), moveDirection = motion.normalized };
                Engine.SendAll(gameObject, "OnControllerColliderHit", hit);
            }
        }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 point;
        public Vector3 moveDirection;
    }

    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public Vector3 linearVelocity;

        // A kinematic body takes no force.
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (!isKinematic) linearVelocity += mode == ForceMode.Impulse ? force / mass : force;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Transform transform;
        public Collider collider;
        public Rigidbody rigidbody;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        // The pairs overlapping at the last frame.
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // Enabled colliders on the scene's active objects.
        internal static List<Collider> Live() => Engine.Components<Collider>().Where(c => c.enabled).ToList();

        // The nearest box along the ray, skipping boxes the ray starts inside.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            // Every live collider is tested whatever its layer, whereas Unity's Raycast with no
            // mask skips objects on the Ignore Raycast layer.
            foreach (var collider in Live())
            {
                var box = collider.bounds;
                if (box.Contains(origin) || !Enters(box, origin, direction, out var distance) || distance > maxDistance) continue;
                if (hitInfo.collider == null || distance < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = collider, point = origin + direction * distance, distance = distance };
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Live().Where(c => Vector3.Distance(c.ClosestPoint(position), position) <= radius).ToArray();

        // Where the ray enters the box, by the slab method.
        static bool Enters(Bounds box, Vector3 origin, Vector3 direction, out float distance)
        {
            float near = 0f, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
            float[] min = { box.min.x, box.min.y, box.min.z }, max = { box.max.x, box.max.y, box.max.z };
            for (var i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) near = float.MaxValue;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = System.MathF.Max(near, System.MathF.Min(t1, t2));
                far = System.MathF.Min(far, System.MathF.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        // Moves the free bodies, then sends the messages of the pairs that began or ended overlapping.
        internal static void Simulate(float deltaTime)
        {
            foreach (var body in Engine.Components<Rigidbody>().Where(b => !b.isKinematic)) body.transform.position += body.linearVelocity * deltaTime;
            var live = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (var i = 0; i < live.Count; i++)
            {
                for (var j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !(Moves(a) || Moves(b)) || !a.bounds.Intersects(b.bounds)) continue;
                    var pair = contacts.Contains((b, a)) ? (b, a) : (a, b);
                    now.Add(pair);
                    if (!contacts.Contains(pair)) Begin(a, b);
                }
            }
            // Only trigger pairs get an exit message: solid pairs that separate get no
            // OnCollisionExit, which Unity sends, and no Stay message is sent for either kind.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                Engine.SendAll(a.gameObject, "OnTriggerExit", b);
                Engine.SendAll(b.gameObject, "OnTriggerExit", a);
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static bool Moves(Collider collider) => collider is CharacterController || collider.attachedRigidbody != null;

        static void Begin(Collider a, Collider b)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Engine.SendAll(a.gameObject, "OnTriggerEnter", b);
                Engine.SendAll(b.gameObject, "OnTriggerEnter", a);
                return;
            }
            // The contact is the middle of the overlap.
            var point = (Vector3.Max(a.bounds.min, b.bounds.min) + Vector3.Min(a.bounds.max, b.bounds.max)) / 2f;
            Engine.SendAll(a.gameObject, "OnCollisionEnter", Hit(a, b, point));
            Engine.SendAll(b.gameObject, "OnCollisionEnter", Hit(b, a, point));
        }

        static Collision Hit(Collider self, Collider other, Vector3 point) => new Collision
        {
            gameObject = other.gameObject,
            transform = other.transform,
            collider = other,
            rigidbody = other.attachedRigidbody,
            relativeVelocity = Velocity(other) - Velocity(self),
            contacts = new[] { new ContactPoint { point = point } },
        };

        static Vector3 Velocity(Collider collider) => collider.attachedRigidbody?.linearVelocity ?? Vector3.zero;
    }
}
