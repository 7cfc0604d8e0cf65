// Stand-in for Unity's physics: axis-aligned colliders, Raycast, OverlapSphere and Rigidbody settings.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            bool any = false;
            foreach (Collider c in Collider.all)
            {
                // Trigger colliders are always skipped here, while Unity's Raycast hits triggers
                // by default because Physics.queriesHitTriggers starts true.
                if (!c.isTrigger && Queried(c, layerMask) && c.Cast(ray, out RaycastHit hit) && hit.distance <= maxDistance && (!any || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    any = true;
                }
            }
            return any;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (Collider c in Collider.all)
            {
                if (Queried(c, layerMask) && Vector3.Distance(c.ClosestPoint(position), position) <= radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        static bool Queried(Collider c, int layerMask)
        {
            return c.enabled && Lifecycle.InScene(c) && (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        // Ray against a sphere; a ray starting inside does not hit (as in Unity).
        internal static bool CastSphere(Ray ray, Vector3 centre, float radius, out float distance)
        {
            distance = 0f;
            Vector3 oc = ray.origin - centre;
            float b = Vector3.Dot(oc, ray.direction);
            float c = Vector3.Dot(oc, oc) - radius * radius;
            float disc = b * b - c;
            if (c <= 0f || disc < 0f)
            {
                return false;
            }
            distance = -b - (float)Math.Sqrt(disc);
            return distance >= 0f;
        }

        internal static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float len = Vector3.Dot(ab, ab);
            float t = len < 1e-12f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / len);
            return a + ab * t;
        }
    }

    public class PhysicMaterial : Object
    {
    }

    public class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();

        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private bool m_IsTrigger;
        [SerializeField]
        private PhysicMaterial m_Material;

        public Collider()
        {
            all.Add(this);
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public PhysicMaterial material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        internal Vector3 WorldCentre(Vector3 center)
        {
            return transform.TransformPoint(center);
        }

        internal Vector3 AbsScale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        internal virtual bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            return false;
        }

        internal virtual Vector3 ClosestPoint(Vector3 point)
        {
            return transform.position;
        }
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;
        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        /// <summary>
        /// The box ignores the transform's rotation and stays axis-aligned in world space. For
        /// rotated objects, raycasts and ClosestPoint therefore differ from Unity, where the box
        /// turns with the transform.
        /// </summary>
        void WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = WorldCentre(m_Center);
            Vector3 half = Vector3.Scale(m_Size, AbsScale) * 0.5f;
            min = c - half;
            max = c + half;
        }

        // Slab test; the entry face gives the normal.
        internal override bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            WorldBox(out Vector3 min, out Vector3 max);
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            float tmin = float.NegativeInfinity;
            float tmax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax)
                {
                    return false;
                }
            }
            // A ray that starts inside the box does not hit it (as in Unity).
            if (axis < 0 || tmin < 0f)
            {
                return false;
            }
            float[] n = new float[3];
            n[axis] = d[axis] > 0f ? -1f : 1f;
            hit.distance = tmin;
            hit.point = ray.GetPoint(tmin);
            hit.normal = new Vector3(n[0], n[1], n[2]);
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            WorldBox(out Vector3 min, out Vector3 max);
            return new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;
        [SerializeField]
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        float WorldRadius
        {
            get
            {
                Vector3 s = AbsScale;
                return m_Radius * Math.Max(s.x, Math.Max(s.y, s.z));
            }
        }

        internal override bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Vector3 c = WorldCentre(m_Center);
            if (!Physics.CastSphere(ray, c, WorldRadius, out float t))
            {
                return false;
            }
            hit.distance = t;
            hit.point = ray.GetPoint(t);
            hit.normal = (hit.point - c).normalized;
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            Vector3 c = WorldCentre(m_Center);
            Vector3 offset = point - c;
            float r = WorldRadius;
            return offset.magnitude <= r ? point : c + offset.normalized * r;
        }
    }

    // Always upright here: a vertical segment with a radius.
    public class CapsuleCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;
        [SerializeField]
        private float m_Radius = 0.5f;
        [SerializeField]
        private float m_Height = 2f;

        void WorldSegment(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = AbsScale;
            Vector3 c = WorldCentre(m_Center);
            r = m_Radius * Math.Max(s.x, s.z);
            float half = Math.Max(0f, m_Height * s.y * 0.5f - r);
            a = c - new Vector3(0f, half, 0f);
            b = c + new Vector3(0f, half, 0f);
        }

        internal override bool Cast(Ray ray, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            WorldSegment(out Vector3 a, out Vector3 b, out float r);
            Vector3 o = ray.origin;
            Vector3 d = ray.direction;
            if ((o - Physics.ClosestOnSegment(a, b, o)).magnitude <= r)
            {
                return false;
            }
            float best = float.PositiveInfinity;
            // Side of the cylinder, in the horizontal plane.
            float qa = d.x * d.x + d.z * d.z;
            if (qa > 1e-12f)
            {
                float ox = o.x - a.x;
                float oz = o.z - a.z;
                float qb = 2f * (ox * d.x + oz * d.z);
                float qc = ox * ox + oz * oz - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (disc >= 0f)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                    float y = o.y + t * d.y;
                    if (t >= 0f && y >= a.y && y <= b.y)
                    {
                        best = t;
                    }
                }
            }
            if (Physics.CastSphere(ray, a, r, out float ta) && ta < best)
            {
                best = ta;
            }
            if (Physics.CastSphere(ray, b, r, out float tb) && tb < best)
            {
                best = tb;
            }
            if (float.IsPositiveInfinity(best))
            {
                return false;
            }
            hit.distance = best;
            hit.point = ray.GetPoint(best);
            hit.normal = (hit.point - Physics.ClosestOnSegment(a, b, hit.point)).normalized;
            return true;
        }

        internal override Vector3 ClosestPoint(Vector3 point)
        {
            WorldSegment(out Vector3 a, out Vector3 b, out float r);
            Vector3 s = Physics.ClosestOnSegment(a, b, point);
            Vector3 offset = point - s;
            return offset.magnitude <= r ? point : s + offset.normalized * r;
        }
    }

    public class Rigidbody : Component
    {
        [SerializeField]
        private float m_Mass = 1f;
        [SerializeField]
        private float m_Drag;
        [SerializeField]
        private float m_AngularDrag = 0.05f;
        [SerializeField]
        private bool m_UseGravity = true;
        [SerializeField]
        private bool m_IsKinematic;
        [SerializeField]
        private RigidbodyInterpolation m_Interpolation;
        [SerializeField]
        private CollisionDetectionMode m_CollisionDetectionMode;
        [SerializeField]
        private RigidbodyConstraints m_Constraints;

        public float mass { get { return m_Mass; } set { m_Mass = value; } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public RigidbodyInterpolation interpolation { get { return m_Interpolation; } set { m_Interpolation = value; } }
        public CollisionDetectionMode collisionDetectionMode { get { return m_CollisionDetectionMode; } set { m_CollisionDetectionMode = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
    }

    public enum RigidbodyInterpolation
    {
        /// <summary>
        /// Only None is defined here; Unity also has Interpolate and Extrapolate.
        /// </summary>
        None
    }

    public enum CollisionDetectionMode
    {
        /// <summary>
        /// Only Discrete is defined here; Unity also has the continuous detection modes.
        /// </summary>
        Discrete
    }

    public enum RigidbodyConstraints
    {
        /// <summary>
        /// Only None is defined here; Unity's flags also include a freeze value for each position
        /// and rotation axis.
        /// </summary>
        None
    }
}
