// Stand-in for the Unity engine's physics (UnityEngine namespace): no simulation; colliders take their shape from
// their transform for Raycast / OverlapSphere, rigidbodies hold velocities that forces change, the host delivers
// contacts. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class PhysicMaterial : Object
    {
        public float bounciness, dynamicFriction = 0.6f, staticFriction = 0.6f;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        internal PhysicMaterial Copy()
        {
            return new PhysicMaterial(name + " (Instance)") { bounciness = bounciness, dynamicFriction = dynamicFriction, staticFriction = staticFriction };
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    /// <summary>What one side of a contact is told about the other.</summary>
    public class Collision : IEnumerable
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public IEnumerator GetEnumerator() { return contacts.GetEnumerator(); }
    }

    /// <summary>Any collider: a box of its transform's lossy scale around its position (BoxCollider: center and size
    /// in local units; SphereCollider: center and radius times the largest scale).</summary>
    public class Collider : Component
    {
        PhysicMaterial shared;
        bool instanced;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
        /// <summary>This collider's own copy of the shared material, made on first use.</summary>
        public PhysicMaterial material
        {
            get
            {
                if (!instanced) { shared = shared != null ? shared.Copy() : new PhysicMaterial("Default (Instance)"); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent) { Rigidbody rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; }
                return null;
            }
        }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        internal Vector3 WorldCenter { get { return transform.position + transform.rotation * Vector3.Scale(LocalCenter, transform.lossyScale); } }
        Vector3 HalfExtents { get { Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale) * 0.5f; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }

        public virtual Bounds bounds { get { return Geometry.BoxBounds(WorldCenter, transform.rotation, HalfExtents); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float t; Vector3 normal;
            if (!RayTest(ray.origin, ray.direction, out t, out normal) || t > distance) return false;
            hitInfo = new RaycastHit { collider = this, distance = t, point = ray.GetPoint(t), normal = normal };
            return true;
        }

        /// <summary>Entry of the ray into the oriented box (slab test in the box's frame); a ray starting inside misses.</summary>
        internal virtual bool RayTest(Vector3 origin, Vector3 dir, out float hit, out Vector3 normal)
        {
            hit = 0f; normal = Vector3.zero;
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - WorldCenter), d = inv * dir, h = HalfExtents;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            int axis = -1; float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (Math.Abs(o[i]) > h[i]) return false; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tMin) { tMin = near; axis = i; sign = d[i] > 0 ? -1f : 1f; }
                if (far < tMax) tMax = far;
                if (tMin > tMax) return false;
            }
            if (axis < 0 || tMin < 0f) return false;
            Vector3 n = Vector3.zero; n[axis] = sign;
            normal = transform.rotation * n;
            hit = tMin;
            return true;
        }

        /// <summary>Does the shape meet the sphere? (nearest point of the box to its centre)</summary>
        internal virtual bool MeetsSphere(Vector3 center, float radius)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (center - WorldCenter), h = HalfExtents;
            Vector3 q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
            return (p - q).sqrMagnitude <= radius * radius;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
        }
        public override Bounds bounds { get { float r = WorldRadius; return new Bounds(WorldCenter, new Vector3(r, r, r) * 2f); } }

        internal override bool RayTest(Vector3 origin, Vector3 dir, out float hit, out Vector3 normal)
        {
            hit = 0f; normal = Vector3.zero;
            Vector3 c = WorldCenter, oc = origin - c;
            float r = WorldRadius, a = Vector3.Dot(dir, dir), b = Vector3.Dot(oc, dir), k = oc.sqrMagnitude - r * r;
            float disc = b * b - a * k;
            if (a < 1e-12f || disc < 0f || k < 0f) return false;
            float t = (-b - (float)Math.Sqrt(disc)) / a;
            if (t < 0f) return false;
            hit = t;
            normal = (origin + dir * t - c).normalized;
            return true;
        }
        internal override bool MeetsSphere(Vector3 center, float radius)
        {
            float r = WorldRadius + radius;
            return (center - WorldCenter).sqrMagnitude <= r * r;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5, AllLayers = -1;
        static readonly bool[,] ignored = new bool[32, 32];

        static Physics() { Host.Resetting += () => Array.Clear(ignored, 0, ignored.Length); }

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>Enabled colliders of active scene objects on a layer in the mask.</summary>
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
            {
                var c = (Collider)o;
                if (c.enabled && c.gameObject.active && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
            }
        }

        /// <summary>The nearest collider the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Colliders(layerMask))
            {
                RaycastHit h;
                if (c.Raycast(ray, out h, distance) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }
        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(ray, out hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        /// <summary>The colliders whose shape meets the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask)) if (c.MeetsSphere(position, radius)) found.Add(c);
            return found.ToArray();
        }

        /// <summary>Recorded only (nothing collides on its own here).</summary>
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { ignored[layer1, layer2] = ignored[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored[layer1, layer2]; }
    }

    /// <summary>Holds velocities that AddForce changes; nothing integrates them (no script needs the body to move).</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse: velocity += force / m; break;
                case ForceMode.VelocityChange: velocity += force; break;
                // The velocity changes at once by force times fixedDeltaTime divided by mass.
                // Unity applies an added force during the next physics step, so its velocity reads
                // unchanged until then.
                case ForceMode.Force: velocity += force * Time.fixedDeltaTime / m; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
            }
        }

        /// <summary>Stops the body.</summary>
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 anchor = Vector3.zero;
        public float breakForce = float.PositiveInfinity;
        bool broken;

        /// <summary>A break force of zero or less gives way to any pull: the joint breaks (OnJointBreak, then it is destroyed).</summary>
        internal override void EngineUpdate()
        {
            if (broken || connectedBody == null || breakForce > 0f) return;
            broken = true;
            gameObject.SendMessage("OnJointBreak", breakForce, SendMessageOptions.DontRequireReceiver);
            Destroy(this);
        }
    }

    public class SpringJoint : Joint
    {
    }

    internal static class Geometry
    {
        /// <summary>World axis-aligned bounds of a box (centre, rotation, half extents).</summary>
        internal static Bounds BoxBounds(Vector3 center, Quaternion rotation, Vector3 half)
        {
            Vector3 ax = rotation * new Vector3(half.x, 0, 0), ay = rotation * new Vector3(0, half.y, 0), az = rotation * new Vector3(0, 0, half.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(center, ext * 2f);
        }
    }
}
