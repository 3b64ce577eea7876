// Stand-in for the engine's physics queries (UnityEngine.Physics, Ray, RaycastHit, Collider, BoxCollider): rays against active box colliders, trigger enter between overlapping boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    // A box of size around center, in the object's local space.
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents => Vector3.Scale(size, transform.lossyScale) * 0.5f;

        internal Vector3 WorldCenter => transform.TransformPoint(center);

        internal Vector3[] Corners()
        {
            Vector3 c = WorldCenter;
            Vector3 h = HalfExtents;
            Quaternion r = transform.rotation;
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = c + r * new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z);
            }
            return corners;
        }
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> overlapping = new HashSet<(BoxCollider, BoxCollider)>();

        private static IEnumerable<BoxCollider> Active() =>
            Engine.components.OfType<BoxCollider>().Where(b => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy).ToArray();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

        // Nearest hit of the ray with an active box collider; rays starting inside a box do not hit it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            direction = direction.normalized;
            if (direction.sqrMagnitude == 0)
            {
                return false;
            }
            float best = maxDistance;
            foreach (BoxCollider box in Active())
            {
                Quaternion inv = Quaternion.Inverse(box.transform.rotation);
                Vector3 o = inv * (origin - box.WorldCenter);
                Vector3 d = inv * direction;
                Vector3 h = box.HalfExtents;
                float near = float.NegativeInfinity;
                float far = float.PositiveInfinity;
                int axis = 0;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                    float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float hi = Math.Abs(i == 0 ? h.x : i == 1 ? h.y : h.z);
                    if (Math.Abs(di) < 1e-9f)
                    {
                        miss = oi < -hi || oi > hi;
                        continue;
                    }
                    float t1 = (-hi - oi) / di;
                    float t2 = (hi - oi) / di;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near < 0 || near > best)
                {
                    continue;
                }
                best = near;
                float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0 ? -1 : 1;
                Vector3 n = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                hitInfo = new RaycastHit { point = origin + direction * near, normal = box.transform.rotation * n, distance = near, collider = box };
            }
            return hitInfo.collider != null;
        }

        // OnTriggerEnter(other) on both objects when a pair with a trigger starts to overlap.
        internal static void CheckTriggers()
        {
            BoxCollider[] boxes = Active().ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var corners = boxes.Select(b => b.Corners()).ToArray();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    // Unity sends trigger messages only when at least one of the two objects has a
                    // Rigidbody; this stub needs none.
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject && Overlap(boxes[i], boxes[j], corners[i], corners[j]))
                    {
                        now.Add((boxes[i], boxes[j]));
                    }
                }
            }
            // Only pairs that start to overlap are reported here; Unity also sends OnTriggerStay
            // while a pair overlaps and OnTriggerExit when it parts.
            foreach (var pair in now)
            {
                if (!overlapping.Contains(pair))
                {
                    Send(pair.Item1, pair.Item2);
                    Send(pair.Item2, pair.Item1);
                }
            }
            overlapping = now;
        }

        private static void Send(Collider to, Collider other)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour m in to.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Call(m, "OnTriggerEnter", other);
            }
        }

        // Separating axis test of two oriented boxes.
        private static bool Overlap(BoxCollider a, BoxCollider b, Vector3[] ca, Vector3[] cb)
        {
            Quaternion ra = a.transform.rotation;
            Quaternion rb = b.transform.rotation;
            var axes = new List<Vector3> { ra * Vector3.right, ra * Vector3.up, ra * Vector3.forward, rb * Vector3.right, rb * Vector3.up, rb * Vector3.forward };
            for (int i = 0; i < 3; i++)
            {
                for (int j = 3; j < 6; j++)
                {
                    axes.Add(Vector3.Cross(axes[i], axes[j]));
                }
            }
            foreach (Vector3 axis in axes)
            {
                if (axis.sqrMagnitude < 1e-8f)
                {
                    continue;
                }
                float minA = ca.Min(p => Vector3.Dot(p, axis));
                float maxA = ca.Max(p => Vector3.Dot(p, axis));
                float minB = cb.Min(p => Vector3.Dot(p, axis));
                float maxB = cb.Max(p => Vector3.Dot(p, axis));
                if (maxA <= minB || maxB <= minA)
                {
                    return false;
                }
            }
            return true;
        }

        internal static void Clear()
        {
            overlapping.Clear();
        }
    }
}
