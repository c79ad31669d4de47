// Engine stand-in: plain physics without an engine (gravity, resting on boxes, contacts as OnCollisionEnter/Exit, raycasts over boxes), written from the callers, not from Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        [SerializeField] bool m_UseGravity = true;
        // Colliders touched at the last step, and the frame of that step.
        internal readonly List<Collider> contacts = new List<Collider>();
        internal int lastStepFrame = -1;

        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public Vector3 velocity { get; set; }
        // Kept as set; the stand-in does not turn objects.
        public Vector3 angularVelocity { get; set; }
    }

    public abstract class Collider : Component
    {
        // The world box: a unit box around the object's position, scaled (rotation ignored).
        internal void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - half;
            max = c + half;
        }
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        internal Collision(Collider other) { gameObject = other.gameObject; }

        public GameObject gameObject { get; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // Boxes this close count as touching.
        const float EPSILON = 0.01f;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            Vector3 d = direction.normalized;
            foreach (Collider c in LiveColliders())
            {
                c.GetBox(out Vector3 min, out Vector3 max);
                if (Slab(origin.x, d.x, min.x, max.x, out float n0, out float f0)
                    && Slab(origin.y, d.y, min.y, max.y, out float n1, out float f1)
                    && Slab(origin.z, d.z, min.z, max.z, out float n2, out float f2))
                {
                    float near = Math.Max(n0, Math.Max(n1, n2)), far = Math.Min(f0, Math.Min(f1, f2));
                    // A ray starting inside a box does not hit it (as in Unity).
                    if (near <= far && near >= 0 && near <= maxDistance) return true;
                }
            }
            return false;
        }

        static bool Slab(float o, float d, float min, float max, out float near, out float far)
        {
            if (Math.Abs(d) < 1e-8f)
            {
                near = float.NegativeInfinity;
                far = float.PositiveInfinity;
                return o >= min && o <= max;
            }
            float a = (min - o) / d, b = (max - o) / d;
            near = Math.Min(a, b);
            far = Math.Max(a, b);
            return true;
        }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Lifecycle.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is Collider col) list.Add(col);
            }
            return list;
        }

        static bool IsUnder(Transform t, Transform top)
        {
            for (; t != null; t = t.parent)
                if (t == top) return true;
            return false;
        }

        static bool Overlap(float amin, float amax, float bmin, float bmax) => amin <= bmax + EPSILON && bmin <= amax + EPSILON;

        // One step for every active rigidbody: gravity, move, resting on a box top, contacts.
        internal static void Step(float dt)
        {
            List<Collider> colliders = LiveColliders();
            foreach (GameObject go in Lifecycle.SceneObjects())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !go.Running) continue;
                // A rigidbody that was not stepped last frame (inactive) starts without contacts.
                if (rb.lastStepFrame != Time.frame - 1) rb.contacts.Clear();
                rb.lastStepFrame = Time.frame;
                Collider own = go.GetComponent<Collider>();
                var others = new List<Collider>();
                foreach (Collider c in colliders)
                    if (!IsUnder(c.transform, go.transform)) others.Add(c);
                Move(rb, own, others, dt);
                if (own != null) UpdateContacts(rb, own, others);
            }
        }

        static void Move(Rigidbody rb, Collider own, List<Collider> others, float dt)
        {
            Transform t = rb.transform;
            Vector3 v = rb.velocity;
            Vector3 min = Vector3.zero, max = Vector3.zero;
            bool hasBox = own != null;
            if (hasBox) own.GetBox(out min, out max);
            bool resting = hasBox && v.y <= 0 && Support(min, max, others, min.y + EPSILON, min.y - EPSILON, out _);
            if (resting) v.y = 0;
            else if (rb.useGravity) v = v + gravity * dt;
            if (v.x != 0 || v.y != 0 || v.z != 0)
            {
                Vector3 step = v * dt;
                Vector3 pos = t.position + step;
                if (hasBox && v.y < 0)
                {
                    // Came down onto a top it was at or above before the step: rests on it.
                    Vector3 nmin = min + step, nmax = max + step;
                    if (Support(nmin, nmax, others, min.y + EPSILON, nmin.y - EPSILON, out float top))
                    {
                        pos.y += top - nmin.y;
                        v.y = 0;
                    }
                }
                t.position = pos;
            }
            rb.velocity = v;
        }

        // The highest top between low and high under the box's footprint.
        static bool Support(Vector3 min, Vector3 max, List<Collider> others, float high, float low, out float top)
        {
            bool found = false;
            top = float.NegativeInfinity;
            foreach (Collider c in others)
            {
                if (c.destroyed || !c.gameObject.Running) continue;
                c.GetBox(out Vector3 cmin, out Vector3 cmax);
                if (!Overlap(min.x, max.x, cmin.x, cmax.x) || !Overlap(min.z, max.z, cmin.z, cmax.z)) continue;
                if (cmax.y <= high && cmax.y >= low && cmax.y > top)
                {
                    top = cmax.y;
                    found = true;
                }
            }
            return found;
        }

        static void UpdateContacts(Rigidbody rb, Collider own, List<Collider> others)
        {
            own.GetBox(out Vector3 min, out Vector3 max);
            var now = new List<Collider>();
            foreach (Collider c in others)
            {
                if (c.destroyed || !c.gameObject.Running) continue;
                c.GetBox(out Vector3 cmin, out Vector3 cmax);
                if (Overlap(min.x, max.x, cmin.x, cmax.x) && Overlap(min.y, max.y, cmin.y, cmax.y) && Overlap(min.z, max.z, cmin.z, cmax.z))
                    now.Add(c);
            }
            var entered = now.FindAll(c => !rb.contacts.Exists(x => ReferenceEquals(x, c)));
            var left = rb.contacts.FindAll(c => !now.Exists(x => ReferenceEquals(x, c)));
            rb.contacts.Clear();
            rb.contacts.AddRange(now);
            foreach (Collider c in entered) Send(rb.gameObject, "OnCollisionEnter", c);
            foreach (Collider c in left)
            {
                // Colliders that went away (deactivated, destroyed) are dropped without a call.
                if (c.destroyed || !c.gameObject.Running) continue;
                Send(rb.gameObject, "OnCollisionExit", c);
            }
        }

        // To every script on the object (disabled ones too, as in Unity).
        static void Send(GameObject go, string message, Collider other)
        {
            var collision = new Collision(other);
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Lifecycle.Call(mb, message, collision);
            }
        }
    }
}
