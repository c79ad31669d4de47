// Engine stand-in: Transform, the parent/child tree with position, rotation and scale (written from the callers, not from Unity's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parent) return;
            for (Transform t = newParent; t != null; t = t.parent)
                if (t == this) return;   // no loops
            GameObject go = gameObject;
            bool was = go.Running;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;

            Detach();
            parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Lifecycle.roots.Add(go);

            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Lifecycle.RunningChanged(go, was);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        // Rotation is left out of the scale (as Unity's lossyScale is approximate too).
        public Vector3 lossyScale => parent == null ? localScale : Mul(parent.lossyScale, localScale);

        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Mul(localScale, p);
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parent != null) p = parent.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        // Moves in local space: along this object's own axes (not scaled).
        public void Translate(Vector3 translation) => position = position + rotation * translation;

        // A direct child by name, or a path of names separated by '/'.
        public Transform Find(string childName)
        {
            Transform current = this;
            foreach (string part in childName.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        internal void Detach()
        {
            if (parent != null) parent.children.Remove(this);
            else Lifecycle.roots.Remove(gameObject);
        }
    }
}
