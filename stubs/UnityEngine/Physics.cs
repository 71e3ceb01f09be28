// Stand-in for the Unity engine's physics: box colliders, raycasts with layer masks, triggers,
// rigidbodies under forces, torques, gravity and drag that rest on the first solid collider
// below them, and wheel colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>
        /// Unlike Unity, which gives the hit rigidbody's transform when there is one and null for
        /// an empty hit, this stub always gives the collider's own transform and throws on a
        /// default hit.
        /// </summary>
        public Transform transform => collider.transform;
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal bool Usable => enabled && gameObject.activeInHierarchy;

        internal abstract bool Raycast(Ray ray, out float distance);
        internal abstract Vector3 HalfExtents { get; }
        internal abstract Vector3 Center { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center => transform.TransformPoint(center);
        internal override Vector3 HalfExtents
        {
            get { var s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }

        /// <summary>Slab test in the box's own frame; a ray that starts inside hits nothing.</summary>
        internal override bool Raycast(Ray ray, out float distance)
        {
            var inverse = Quaternion.Inverse(transform.rotation);
            var o = inverse * (ray.origin - Center);
            var d = inverse * ray.direction;
            var h = HalfExtents;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f)
                {
                    if (Math.Abs(os[i]) > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0;
        }
    }

    public class Rigidbody : Component
    {
        private Vector3 force, torque;

        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        /// <summary>
        /// centerOfMass and inertiaTensorRotation are never read in this stub, so, unlike in Unity,
        /// they have no effect on how forces and torques move the body.
        /// </summary>
        public Vector3 centerOfMass;
        public Quaternion inertiaTensorRotation = Quaternion.identity;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 f) => force += f;
        public void AddTorque(Vector3 t) => torque += t;

        private bool Frozen(RigidbodyConstraints c) => (constraints & c) != 0;

        internal void Step(float dt)
        {
            var box = GetComponent<Collider>();
            foreach (var wheel in GetComponentsInChildren<WheelCollider>())
            {
                if (wheel.motorTorque != 0 && wheel.Grounded()) force += transform.forward * (wheel.motorTorque / wheel.radius);
            }
            // Turning resistance is one number here: mass times the squared box diagonal over 12,
            // or just mass with no collider. Unity uses a full inertia tensor with a value per
            // axis.
            var inertia = box == null ? mass : mass * (box.HalfExtents * 2).sqrMagnitude / 12;
            velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            angularVelocity += torque / inertia * dt;
            force = torque = Vector3.zero;
            velocity *= Mathf.Clamp01(1 - drag * dt);
            angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
            velocity = new Vector3(Frozen(RigidbodyConstraints.FreezePositionX) ? 0 : velocity.x,
                Frozen(RigidbodyConstraints.FreezePositionY) ? 0 : velocity.y, Frozen(RigidbodyConstraints.FreezePositionZ) ? 0 : velocity.z);
            angularVelocity = new Vector3(Frozen(RigidbodyConstraints.FreezeRotationX) ? 0 : angularVelocity.x,
                Frozen(RigidbodyConstraints.FreezeRotationY) ? 0 : angularVelocity.y, Frozen(RigidbodyConstraints.FreezeRotationZ) ? 0 : angularVelocity.z);
            transform.position += velocity * dt;
            if (angularVelocity.sqrMagnitude > 0)
            {
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
            }
            if (box == null) return;
            // Rests on the first solid collider straight below the centre.
            var h = box.HalfExtents;
            var r = transform.rotation;
            float halfHeight = Math.Abs((r * Vector3.right).y) * h.x + Math.Abs((r * Vector3.up).y) * h.y + Math.Abs((r * Vector3.forward).y) * h.z;
            // Only a contact straight below is resolved. The body is lifted by its overlap and its
            // downward speed is zeroed, with no bounce or friction. Unity's solver instead pushes
            // bodies apart along any contact direction.
            if (Physics.Cast(new Ray(box.Center, Vector3.down), float.PositiveInfinity, -1, c => !c.isTrigger && c.attachedRigidbody != this, out var hit)
                && box.Center.y - halfHeight < hit.point.y)
            {
                transform.position += new Vector3(0, hit.point.y - (box.Center.y - halfHeight), 0);
                if (velocity.y < 0) velocity = new Vector3(velocity.x, 0, velocity.z);
            }
        }
    }

    /// <summary>Pushes its body forward by motorTorque / radius while it touches the ground; rpm from the body's speed.</summary>
    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float radius = 0.4f;

        public float rpm
        {
            get
            {
                var body = attachedRigidbody;
                if (body == null) return 0;
                return Vector3.Dot(body.velocity, body.transform.forward) / (2 * Mathf.PI * radius) * 60;
            }
        }

        internal bool Grounded() => Physics.Cast(new Ray(transform.position, Vector3.down), radius + 0.1f, -1,
            c => !c.isTrigger && c.attachedRigidbody != attachedRigidbody, out _);

        internal override bool Raycast(Ray ray, out float distance) { distance = 0; return false; }
        internal override Vector3 HalfExtents => Vector3.zero;
        internal override Vector3 Center => transform.position;
    }

    public static class Physics
    {
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        private static IEnumerable<T> InScene<T>() where T : Component =>
            EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>());

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Cast(ray, maxDistance, layerMask, c => true, out hit);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = -1) =>
            Cast(new Ray(origin, direction), maxDistance, layerMask, c => true, out _);

        /// <summary>The nearest collider the ray meets within the distance, on the mask's layers.</summary>
        internal static bool Cast(Ray ray, float maxDistance, int layerMask, Func<Collider, bool> accept, out RaycastHit hit)
        {
            hit = default;
            float best = maxDistance;
            foreach (var c in InScene<Collider>())
            {
                if (!c.Usable || (layerMask & (1 << c.gameObject.layer)) == 0 || !accept(c)) continue;
                if (c.Raycast(ray, out var d) && d <= best)
                {
                    best = d;
                    hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return hit.collider != null;
        }

        /// <summary>Moves the bodies, then sends OnTriggerEnter to both sides of each new trigger overlap.</summary>
        internal static void Step()
        {
            foreach (var body in InScene<Rigidbody>().ToList())
            {
                if (!body.isKinematic) body.Step(Time.fixedDeltaTime);
            }
            // Only box colliders take part in trigger checks, and only OnTriggerEnter is sent.
            // Unity also sends OnTriggerStay and OnTriggerExit, and checks the other collider
            // shapes.
            var colliders = InScene<BoxCollider>().Where(c => c.Usable).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders.Where(c => c.attachedRigidbody != null))
            {
                foreach (var b in colliders)
                {
                    if (a == b || (!a.isTrigger && !b.isTrigger) || a.attachedRigidbody == b.attachedRigidbody || !Overlap(a, b)) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (!now.Add(pair) || touching.Contains(pair)) continue;
                    foreach (var m in a.gameObject.GetComponents<MonoBehaviour>()) EngineHost.Send(m, "OnTriggerEnter", b);
                    foreach (var m in b.gameObject.GetComponents<MonoBehaviour>()) EngineHost.Send(m, "OnTriggerEnter", a);
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>Separating axis test of two turned boxes.</summary>
        private static bool Overlap(Collider a, Collider b)
        {
            Vector3[] ax = { a.transform.right, a.transform.up, a.transform.forward };
            Vector3[] bx = { b.transform.right, b.transform.up, b.transform.forward };
            var axes = ax.Concat(bx).ToList();
            foreach (var u in ax)
            {
                foreach (var v in bx) axes.Add(Vector3.Cross(u, v));
            }
            var gap = b.Center - a.Center;
            foreach (var axis in axes)
            {
                if (axis.sqrMagnitude < 1e-8f) continue;
                float reach = Reach(ax, a.HalfExtents, axis) + Reach(bx, b.HalfExtents, axis);
                if (Math.Abs(Vector3.Dot(gap, axis)) >= reach) return false;
            }
            return true;
        }

        private static float Reach(Vector3[] axes, Vector3 h, Vector3 axis) =>
            Math.Abs(Vector3.Dot(axes[0], axis)) * h.x + Math.Abs(Vector3.Dot(axes[1], axis)) * h.y + Math.Abs(Vector3.Dot(axes[2], axis)) * h.z;

        internal static void Reset() => touching.Clear();
    }
}
