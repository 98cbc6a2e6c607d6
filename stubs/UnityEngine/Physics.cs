// Stand-in for the Unity engine, not Unity itself: axis-aligned box colliders, raycasts against
// them, and a character controller whose only collision is landing on top of a box.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only point and normal are set here; Unity's RaycastHit also reports distance, collider
        /// and more.
        /// </summary>
        public Vector3 point, normal;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>An axis-aligned box around its transform's position, on its GameObject's layer.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// The box ignores the transform's rotation and scale, staying axis-aligned at its set
        /// size, unlike a Unity BoxCollider, which turns and scales with its transform.
        /// </summary>
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
        /// <summary>The enabled boxes on active objects.</summary>
        internal static IEnumerable<BoxCollider> Solid()
        {
            foreach (GameObject g in Engine.Objects)
            {
                BoxCollider box = g.GetComponent<BoxCollider>();
                if (box != null && box.enabled && g.activeInHierarchy) yield return box;
            }
        }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public Vector3 center;

        float Bottom(Vector3 position) => position.y + center.y - height / 2;

        /// <summary>Moves the transform; a downward move stops where the capsule's bottom meets the top of a box it was above.</summary>
        public void Move(Vector3 motion)
        {
            // Unlike Unity's CharacterController, which is stopped by colliders in every direction
            // and returns CollisionFlags, this Move returns nothing and only stops a downward move
            // on a box top; sideways and upward moves pass through everything.
            if (!enabled) return;
            Vector3 from = transform.position;
            Vector3 to = from + motion;
            if (motion.y < 0)
            {
                Vector3 foot = from + transform.rotation * center;
                float bottomBefore = Bottom(from), bottomAfter = Bottom(to), landOn = float.NegativeInfinity;
                foreach (BoxCollider box in BoxCollider.Solid())
                {
                    Vector3 min = box.Min, max = box.Max;
                    bool above = foot.x >= min.x && foot.x <= max.x && foot.z >= min.z && foot.z <= max.z;
                    if (above && max.y <= bottomBefore + 1e-4f && max.y > bottomAfter) landOn = Math.Max(landOn, max.y);
                }
                if (!float.IsNegativeInfinity(landOn)) to.y = from.y + (landOn - bottomBefore);
            }
            transform.position = to;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Cast(origin, direction, maxDistance, DefaultRaycastLayers, out _);

        public static bool Raycast(Ray ray, float maxDistance, int layerMask) =>
            Cast(ray.origin, ray.direction, maxDistance, layerMask, out _);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(ray.origin, ray.direction, maxDistance, layerMask, out hitInfo);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Cast(origin, direction, maxDistance, layerMask, out hitInfo);

        /// <summary>The nearest box on the mask within the distance; a ray that starts inside a box does not hit it.</summary>
        static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            // Only BoxColliders are tested, while Unity's raycast hits colliders of every type.
            foreach (BoxCollider box in BoxCollider.Solid())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                if (HitBox(origin, dir, box.Min, box.Max, out float distance, out Vector3 normal) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hit = new RaycastHit { point = origin + dir * distance, normal = normal };
                }
            }
            return found;
        }

        static bool HitBox(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            distance = 0;
            normal = Vector3.zero;
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            bool inside = true;
            for (int i = 0; i < 3; i++) inside &= origin[i] > lo[i] && origin[i] < hi[i];
            if (inside) return false;

            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            int enterAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > enter) { enter = t1; enterAxis = i; }
                exit = Math.Min(exit, t2);
            }
            if (enterAxis < 0 || enter > exit || enter < 0) return false;
            distance = enter;
            float[] n = new float[3];
            n[enterAxis] = dir[enterAxis] > 0 ? -1 : 1;
            normal = new Vector3(n[0], n[1], n[2]);
            return true;
        }
    }
}
