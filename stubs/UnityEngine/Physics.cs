// Stand-in for Unity's physics: world axis-aligned boxes, raycasts, trigger enter/exit, and rigidbodies that fall
// under gravity, report OnCollisionEnter when they meet a solid box (static or kinematic), then rest. Not a physics engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        /// <summary>
        /// A collider of any type other than BoxCollider is a zero-size box at its transform's
        /// position here, while Unity's bounds follow the collider's shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Live => enabled && !_destroyed && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The world axis-aligned box around the eight transformed corners.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    var w = transform.TransformPoint(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        internal readonly HashSet<Collider> _contacts = new HashSet<Collider>();
        Vector3 _force;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force) _force += force;
            else if (mode == ForceMode.Acceleration) _force += force * mass;
            else velocity += mode == ForceMode.Impulse ? force / mass : force;
        }

        internal IEnumerable<Collider> OwnColliders =>
            gameObject.GetComponentsInChildren<Collider>().Where(c => c.Live && !c.isTrigger && c.attachedRigidbody == this);

        internal void Integrate(float dt)
        {
            // A body stops only when all three position freezes are set together; a single axis
            // flag such as FreezePositionY is not honoured here as it is in Unity, and
            // angularVelocity never turns the transform.
            if (isKinematic || (constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition)
            {
                _force = Vector3.zero;
                return;
            }
            var v = velocity + _force / mass * dt;
            _force = Vector3.zero;
            if (useGravity) v += Physics.gravity * dt;
            velocity = v;
            transform.position += v * dt;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class Collision
    {
        internal Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
    }

    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> _triggerPairs = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// layerMask is ignored here, so every collider that is live and not a trigger can be hit,
        /// whereas Unity skips colliders whose layer is not in the mask.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            var ray = new Ray(origin, direction);
            bool found = false;
            foreach (var c in Engine.Live<Collider>())
            {
                if (!c.Live || c.isTrigger) continue;
                var b = c.bounds;
                if (b.Contains(origin) || !b.IntersectRay(ray, out var d) || d > maxDistance) continue;
                if (found && d >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        internal static void Simulate(float dt)
        {
            var colliders = Engine.Live<Collider>().Where(c => c.Live).ToList();
            foreach (var rb in Engine.Live<Rigidbody>().Where(r => r.gameObject.activeInHierarchy).ToArray())
            {
                rb.Integrate(dt);
                if (rb.isKinematic) continue;
                var own = rb.OwnColliders.ToList();
                var touching = new HashSet<Collider>();
                foreach (var mine in own)
                    foreach (var other in colliders)
                    {
                        var otherBody = other.attachedRigidbody;
                        if (other.isTrigger || !other.Live || otherBody == rb || (otherBody != null && !otherBody.isKinematic)) continue;
                        var a = mine.bounds;
                        var b = other.bounds;
                        if (!Overlap(a, b, 0.01f)) continue;
                        touching.Add(other);
                        if (Overlap(a, b, 0)) PushOut(rb, a, b);
                    }
                foreach (var other in touching.Where(o => !rb._contacts.Contains(o)).ToList())
                {
                    var mine = own.FirstOrDefault();
                    Send(rb.gameObject, "OnCollisionEnter", new Collision(other));
                    if (mine != null && other.gameObject != rb.gameObject) Send(other.gameObject, "OnCollisionEnter", new Collision(mine));
                }
                // A contact that ends sends no OnCollisionExit, and one that lasts sends no
                // OnCollisionStay here, unlike Unity, which sends both.
                rb._contacts.Clear();
                rb._contacts.UnionWith(touching);
            }
            UpdateTriggers(Engine.Live<Collider>().Where(c => c.Live).ToList());
        }

        static bool Overlap(Bounds a, Bounds b, float slack) =>
            a.min.x < b.max.x + slack && a.max.x > b.min.x - slack && a.min.y < b.max.y + slack && a.max.y > b.min.y - slack &&
            a.min.z < b.max.z + slack && a.max.z > b.min.z - slack;

        static void PushOut(Rigidbody rb, Bounds a, Bounds b)
        {
            int axis = 0;
            float best = float.MaxValue, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float up = b.max[i] - a.min[i], down = a.max[i] - b.min[i];
                if (up < best) { best = up; axis = i; sign = 1; }
                if (down < best) { best = down; axis = i; sign = -1; }
            }
            var push = Vector3.zero;
            push[axis] = best * sign;
            rb.transform.position += push;
            var v = rb.velocity;
            if (v[axis] * sign < 0) v[axis] = 0;
            if (axis == 1 && sign > 0) v = Vector3.zero;
            rb.velocity = v;
        }

        /// <summary>
        /// No OnTriggerStay is sent for a pair that keeps overlapping, which Unity sends once per
        /// physics step.
        /// </summary>
        static void UpdateTriggers(List<Collider> colliders)
        {
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    var ra = a.attachedRigidbody;
                    var rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (Overlap(a.bounds, b.bounds, 0)) now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(p => !_triggerPairs.Contains(p)).ToList())
            {
                Send(a.gameObject, "OnTriggerEnter", b);
                Send(b.gameObject, "OnTriggerEnter", a);
            }
            foreach (var (a, b) in _triggerPairs.Where(p => !now.Contains(p)).ToList())
            {
                if (!a.Live || !b.Live) continue;
                Send(a.gameObject, "OnTriggerExit", b);
                Send(b.gameObject, "OnTriggerExit", a);
            }
            _triggerPairs = now;
        }

        static void Send(GameObject target, string message, object arg)
        {
            foreach (var mb in target.GetComponents<MonoBehaviour>())
                if (!mb._destroyed) Engine.Invoke(mb, message, new[] { arg }, false);
        }
    }
}
