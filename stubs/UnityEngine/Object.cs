// Engine stand-in: Object with Unity's null rule, Instantiate (copying as a saved scene holds objects), Destroy, assets (written from the callers, not from Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = string.Empty;

        // Unity's null rule: a destroyed object compares equal to null.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object => (T)Cloner.Clone(original, parent);

        // At once: a destroyed object gets no more calls and equals null.
        public static void Destroy(Object obj) => DestroyImmediate(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            // In this stub a Transform takes its whole GameObject with it, while Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (obj is GameObject go) Lifecycle.DestroyGameObject(go, true);
            else if (obj is Transform t) Lifecycle.DestroyGameObject(t.gameObject, true);
            else if (obj is Component c) Lifecycle.DestroyComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null)
            {
                EngineHost.Print("warning: DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.dontDestroyOnLoad = true;
        }
    }

    // Copies the tree and its components; references into it point into the copy; only saved fields are copied.
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            // Only a true null reference throws here, while Unity gives this exception for a
            // destroyed object too; a destroyed GameObject goes on, compares equal to null in the
            // test below and is copied field by field like an asset.
            if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A plain asset (Material, ScriptableObject ...): a field by field copy.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root;
            Lifecycle.suspended++;
            try
            {
                root = CopyTree(source, map, pairs);
                root.name = source.name + "(Clone)";
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, map);
                if (parent != null)
                {
                    root.transform.SetParent(parent, false);
                }
                else
                {
                    root.transform.localPosition = source.transform.position;
                    root.transform.localRotation = source.transform.rotation;
                }
            }
            finally { Lifecycle.suspended--; }
            Lifecycle.Activate(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.activeSelfValue = source.activeSelf;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = copy.AttachComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in st.children.ToArray())
            {
                GameObject childCopy = CopyTree(child.gameObject, map, pairs);
                childCopy.transform.SetParent(ct, false);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!Copyable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        // Plain values, strings, enums, Unity value types, Object references, arrays and List<> of those.
        static bool Copyable(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && Element(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Element(type.GetGenericArguments()[0]);
            return Element(type);
        }

        /// <summary>
        /// A field holding a plain class, or a List or array of one, is left out, so the copy keeps
        /// its own initial value; Unity copies a [Serializable] class field by value.
        /// </summary>
        static bool Element(Type type) =>
            type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
            || (type.IsValueType && !type.IsGenericType);

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array result = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) result.SetValue(CopyValue(array.GetValue(i), map), i);
                return result;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList result = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) result.Add(CopyValue(item, map));
                return result;
            }
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here, while Unity's CreateInstance also calls the new object's
        /// Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public static class Resources
    {
        // Level data: Resources/<path>.json beside the assemblies.
        public static Object Load(string path)
        {
            // The result is a TextAsset or null whatever the path names, while Unity's Load
            // returns the asset stored at that path, of whatever type it is.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }
}
