// Stand-in for the Unity engine: plain box physics. Rigidbodies, box-shaped colliders, fixed
// joints and ray casts with the Unity semantics the scripts rely on; the step itself is in Engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1;
        public bool useGravity = true, isKinematic;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;
        public float maxAngularVelocity = 7;
        // Forces wait for the next physics step, as in Unity.
        internal Vector3 acceleration, velocityChange;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: acceleration += force / mass; break;
                case ForceMode.Acceleration: acceleration += force; break;
                case ForceMode.Impulse: velocityChange += force / mass; break;
                default: velocityChange += force; break;
            }
        }

        internal bool frozen => (constraints & RigidbodyConstraints.FreezePosition) == RigidbodyConstraints.FreezePosition;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.one;

        // World centre, rotation and half extents of the collider's box.
        internal Vector3 Center => transform.TransformPoint(LocalCenter);
        internal Vector3 HalfExtents
        {
            get { Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); }
        }
        internal (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 h = HalfExtents, ext = Vector3.zero;
                Vector3[] axes = { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
                for (int i = 0; i < 3; i++)
                    ext += new Vector3(Math.Abs(axes[i].x), Math.Abs(axes[i].y), Math.Abs(axes[i].z)) * h[i];
                return (Center - ext, Center + ext);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    // Taken as its unit box.
    public class CapsuleCollider : Collider { }

    public class FixedJoint : Component
    {
        Rigidbody body;
        // As Unity: reading a destroyed joint throws.
        public Rigidbody connectedBody
        {
            get => destroyed ? throw new MissingReferenceException("The FixedJoint has been destroyed") : body;
            set => body = value;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody => collider == null ? null : collider.attachedRigidbody;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public GameObject gameObject;
        public ContactPoint[] contacts;
        public Vector3 relativeVelocity;
        public Transform transform => gameObject.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(origin, direction, out hitInfo, Mathf.Infinity);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = maxDistance;
            foreach (Collider c in Engine.Colliders)
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Triggers are hit for both UseGlobal and Collide, as with Unity's default
                // settings, but this stub has no Physics.queriesHitTriggers setting that could
                // change that.
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                if (Intersect(c, origin, dir, out float t, out Vector3 n) && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { point = origin + dir * t, normal = n, distance = t, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        // Slab test in the box's own frame; a box that holds the origin is not hit.
        static bool Intersect(Collider c, Vector3 origin, Vector3 dir, out float t, out Vector3 normal)
        {
            t = 0; normal = Vector3.zero;
            Quaternion inv = Quaternion.Inverse(c.transform.rotation);
            Vector3 o = inv * (origin - c.Center), d = inv * dir, h = c.HalfExtents;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h[i] || o[i] > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                tmax = Math.Min(tmax, t2);
            }
            if (tmin > tmax || tmin < 0 || axis < 0) return false;
            t = tmin;
            Vector3 local = Vector3.zero;
            local[axis] = d[axis] > 0 ? -1 : 1;
            normal = c.transform.rotation * local;
            return true;
        }
    }
}
