// Stand-in for UnityEngine's physics: colliders with world bounds (axis-aligned), Rigidbody and joints as
// plain data, and Physics.Raycast, RaycastAll and OverlapSphere against those bounds. Nothing moves by itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool isEnabled = true;
        public bool isTrigger { get; set; }

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Engine.version++;
            }
        }

        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        /// <summary>The local box that the collider covers, before the transform.</summary>
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBox;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                Vector3 max = -min;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                    Vector3 w = transform.TransformPoint(corner);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * radius * 2);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override Bounds LocalBox => new Bounds(center, new Vector3(radius * 2, height, radius * 2));
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public Vector3 axis { get; set; } = Vector3.right;
    }

    public struct SoftJointLimit
    {
        public float limit { get; set; }
        public float bounciness { get; set; }
        public float contactDistance { get; set; }
    }

    public struct SoftJointLimitSpring
    {
        public float spring { get; set; }
        public float damper { get; set; }
    }

    public class CharacterJoint : Joint
    {
        public Vector3 swingAxis { get; set; }
        public SoftJointLimitSpring twistLimitSpring { get; set; }
        public SoftJointLimit lowTwistLimit { get; set; }
        public SoftJointLimit highTwistLimit { get; set; }
        public SoftJointLimitSpring swingLimitSpring { get; set; }
        public SoftJointLimit swing1Limit { get; set; }
        public SoftJointLimit swing2Limit { get; set; }
        public bool enableProjection { get; set; }
        public float projectionDistance { get; set; } = 0.1f;
        public float projectionAngle { get; set; } = 180f;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;

        private static int cachedFrame = -1;
        private static int cachedVersion = -1;
        private static Collider[] colliders;
        private static Dictionary<Collider, Bounds> bounds;

        /// <summary>The enabled colliders of active objects and their bounds, taken once a frame (and again when the
        /// scene changes): like the physics engine, queries see where objects stood at the frame's physics step.</summary>
        private static void Cache()
        {
            if (cachedFrame != Engine.FrameCount || cachedVersion != Engine.version)
            {
                colliders = Engine.AllSceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && c).ToArray();
                bounds = colliders.ToDictionary(c => c, c => c.bounds);
                cachedFrame = Engine.FrameCount;
                cachedVersion = Engine.version;
            }
        }

        internal static Collider[] ActiveColliders()
        {
            Cache();
            return colliders;
        }

        internal static Dictionary<Collider, Bounds> FrameBounds()
        {
            Cache();
            return bounds;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance) => RaycastAll(ray.origin, ray.direction, distance, DefaultRaycastLayers);

        /// <summary>Every collider whose bounds the ray enters within the distance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            Dictionary<Collider, Bounds> all = FrameBounds();
            foreach (Collider c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                float d = all[c].RayDistance(origin, dir);
                if (d >= 0 && d <= distance)
                {
                    hits.Add(new RaycastHit { collider = c, distance = d, point = origin + dir * d, normal = -dir });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, distance, layerMask);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
            ActiveColliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (FrameBounds()[c].ClosestPoint(position) - position).magnitude <= radius).ToArray();
    }
}
