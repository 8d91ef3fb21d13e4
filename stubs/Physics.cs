// Stand-in for the Unity engine (no Unity here): rays, colliders and Physics.RaycastAll.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            m_direction = direction.normalized;
        }

        public Vector3 origin { get; set; }
        public Vector3 direction { get => m_direction; set => m_direction = value.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    // Unity's Collider is a Component with its own enabled flag (not a Behaviour).
    public class Collider : Component
    {
        public bool enabled = true;

        // Entry point of the ray into this collider, if any; rays starting inside report no hit.
        internal virtual bool Raycast(Ray ray, out Vector3 point) { point = Vector3.zero; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Raycast(Ray ray, out Vector3 point)
        {
            point = Vector3.zero;
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            if (scale.x == 0f || scale.y == 0f || scale.z == 0f) return false; // flattened box: no local space
            // Into local space (scale included), where the box is axis-aligned.
            Vector3 lo = t.InverseTransformPoint(ray.origin);
            Vector3 ld = t.InverseTransformPoint(ray.origin + ray.direction) - lo;
            float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z };
            float[] c = { center.x, center.y, center.z }, h = { Math.Abs(size.x) / 2, Math.Abs(size.y) / 2, Math.Abs(size.z) / 2 };

            bool inside = true;
            double tMin = 0, tMax = double.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                double min = c[i] - h[i], max = c[i] + h[i];
                if (o[i] < min || o[i] > max) inside = false;
                if (Math.Abs(d[i]) < 1e-12)
                {
                    if (o[i] < min || o[i] > max) return false;
                    continue;
                }
                double t1 = (min - o[i]) / d[i], t2 = (max - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            if (inside) return false;
            point = t.TransformPoint(lo + ld * (float)tMin);
            return true;
        }
    }

    public static class Physics
    {
        // Every enabled collider on an active object of the scene that the ray meets, in scene order:
        // as in Unity, the hits come in no order of distance.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.SceneObjects().Where(o => o.activeInHierarchy))
            {
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.enabled && c.Raycast(ray, out Vector3 point))
                    {
                        hits.Add(new RaycastHit { point = point, distance = Vector3.Distance(ray.origin, point), collider = c });
                    }
                }
            }
            return hits.ToArray();
        }
    }
}
