// Stand-in for Unity's Physics.Raycast, Ray and RaycastHit: rays against the BoxColliders of active scene objects (no rotation).
using System;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 rayDirection;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            rayDirection = direction.normalized;
        }

        public Vector3 origin { get; }

        public Vector3 direction
        {
            get { return rayDirection; }
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + rayDirection * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        // The nearest enabled BoxCollider the ray enters within maxDistance (a box with no width or height is never hit;
        // one with no depth is a plane and can be hit; a ray starting inside a box does not hit it).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (GameObject go in Engine.objects)
            {
                if (!go.IsLive) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is BoxCollider box) || box.destroyed || !box.enabled) continue;
                    Vector3 extents = Vector3.Scale(go.transform.lossyScale, box.size) * 0.5f;
                    extents = new Vector3(Math.Abs(extents.x), Math.Abs(extents.y), Math.Abs(extents.z));
                    if (extents.x == 0f || extents.y == 0f) continue;
                    Vector3 center = go.transform.position;
                    float distance;
                    if (!Enter(ray, center - extents, center + extents, out distance) || distance > maxDistance) continue;
                    if (hit && distance >= hitInfo.distance) continue;
                    hit = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance };
                }
            }
            return hit;
        }

        // Slab test: the distance at which the ray enters the box [min, max].
        private static bool Enter(Ray ray, Vector3 min, Vector3 max, out float distance)
        {
            double near = double.NegativeInfinity, far = double.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-9)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return false;
                    continue;
                }
                double t1 = (lo[axis] - o[axis]) / (double)d[axis];
                double t2 = (hi[axis] - o[axis]) / (double)d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            if (near < 0) return false;
            distance = (float)near;
            return true;
        }
    }
}
