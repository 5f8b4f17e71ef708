// Stand-in for the Unity engine's physics, kept plain: rigidbodies and hinge joints only hold their
// values (no forces, no gravity), box colliders are axis-aligned in the world, and contacts are
// reported when two boxes start or stop overlapping.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeRotationY = 32 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;
        public bool isKinematic;
        public bool freezeRotation;
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
    }

    public struct JointMotor
    {
        public float targetVelocity;
    }

    public class HingeJoint : Component
    {
        public JointMotor motor;
    }

    public class BoxCollider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            min = c - half;
            max = c + half;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public struct RaycastHit { }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        static IEnumerable<BoxCollider> Colliders() => Object.FindObjectsOfType<BoxCollider>();

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            return aMin.x < bMax.x && aMax.x > bMin.x && aMin.y < bMax.y && aMax.y > bMin.y && aMin.z < bMax.z && aMax.z > bMin.z;
        }

        public static bool CheckBox(Vector3 center, Vector3 halfExtents)
        {
            foreach (BoxCollider c in Colliders())
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                if (Overlap(center - halfExtents, center + halfExtents, min, max)) return true;
            }
            return false;
        }

        // Whether a box is hit within maxDistance; a box that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // hitInfo is always left at its default in this stub, whereas Unity fills it with the
            // hit's point, normal, distance and collider.
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (BoxCollider c in Colliders())
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                    float v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                    float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-9f) { miss |= o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!miss && near <= far && near >= 0 && near <= maxDistance) return true;
            }
            return false;
        }

        // One physics step: OnCollisionEnter/OnCollisionExit for box pairs, at least one of them on
        // an object with a Rigidbody, that start or stop overlapping.
        internal static void Step()
        {
            BoxCollider[] all = Colliders().ToArray();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < all.Length; i++)
            {
                // Any Rigidbody qualifies here, kinematic or not, whereas Unity sends collision
                // messages only when at least one collider of the pair has a non-kinematic
                // Rigidbody.
                if (all[i].GetComponent<Rigidbody>() == null) continue;
                all[i].Bounds(out Vector3 aMin, out Vector3 aMax);
                for (int j = 0; j < all.Length; j++)
                {
                    if (i == j || (all[j].GetComponent<Rigidbody>() != null && j < i)) continue;
                    all[j].Bounds(out Vector3 bMin, out Vector3 bMax);
                    if (Overlap(aMin, aMax, bMin, bMax)) now.Add((all[i], all[j]));
                }
            }
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Tell(pair, "OnCollisionEnter");
            foreach (var pair in contacts.Where(p => !now.Contains(p) && p.Item1 && p.Item2).ToList()) Tell(pair, "OnCollisionExit");
            contacts = now;
        }

        static void Tell((BoxCollider a, BoxCollider b) pair, string message)
        {
            foreach (MonoBehaviour mb in pair.a.gameObject.components.OfType<MonoBehaviour>().ToList())
                EngineHost.Send(mb, message, false, new Collision { gameObject = pair.b.gameObject });
            foreach (MonoBehaviour mb in pair.b.gameObject.components.OfType<MonoBehaviour>().ToList())
                EngineHost.Send(mb, message, false, new Collision { gameObject = pair.a.gameObject });
        }
    }
}
