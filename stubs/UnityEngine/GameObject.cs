// Engine stand-in: GameObject, Component, Behaviour, MonoBehaviour (written from the callers, not from Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool dontDestroyOnLoad;
        internal bool prefabRoot;
        internal bool dying;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AttachComponent(typeof(Transform));
            Lifecycle.roots.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A prefab (or a part of one) is no scene object: no lifecycle, not found, not shown.
        internal bool IsPrefab => transform.root.gameObject.prefabRoot;
        // Running: a live, active scene object whose scripts get their calls.
        internal bool Running => !destroyed && activeInHierarchy && !IsPrefab;

        public void SetActive(bool value)
        {
            // A destroyed object ignores SetActive here; Unity throws a MissingReferenceException.
            if (activeSelfValue == value || destroyed) return;
            bool was = Running;
            activeSelfValue = value;
            Lifecycle.RunningChanged(this, was);
        }

        internal Component AttachComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            return c;
        }

        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type);
            if (Running && Lifecycle.suspended == 0 && c is MonoBehaviour mb) Lifecycle.AwakeAndEnable(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var result = new List<T>();
            foreach (Component c in components)
                if (c is T t) result.Add(t);
            return result.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }

        // Finds an active scene object by exact name (prefabs are not seen).
        public static GameObject Find(string name)
        {
            // Only exact names match here; Unity's Find also reads a name containing '/' as a path
            // through the hierarchy.
            foreach (GameObject go in Lifecycle.SceneObjects())
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // Every primitive gets a MeshRenderer and a BoxCollider here, with no MeshFilter;
            // Unity adds a MeshFilter with the shape's mesh and gives spheres, capsules, planes
            // and quads their own collider types.
            go.AddComponent<MeshRenderer>().material = new Material();
            go.AddComponent<BoxCollider>();
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb) Lifecycle.EnabledChanged(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnableCalled, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
        public void StopCoroutine(Coroutine routine) => Coroutines.Stop(routine);
    }
}
