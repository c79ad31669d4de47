// Engine stand-in: the script lifecycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy found by reflection) and coroutines (written from the callers, not from Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Lifecycle
    {
        // Root scene objects in hierarchy order (prefab roots are kept apart).
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> prefabs = new List<GameObject>();
        // Above 0 (scene layout, copying), objects that become active wait for their Awake/OnEnable.
        internal static int suspended;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Depth first in hierarchy order.
        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots) AddTree(root, list);
            return list;
        }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.children) AddTree(child.gameObject, list);
        }

        internal static List<MonoBehaviour> RunningBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            }
            return list;
        }

        internal static void RunningChanged(GameObject go, bool was)
        {
            bool now = go.Running;
            if (was && !now) Deactivate(go);
            else if (!was && now) Activate(go);
        }

        // Awake and OnEnable (in pairs, script by script) for the running part of the tree.
        internal static void Activate(GameObject go)
        {
            if (suspended > 0 || !go.Running) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.Running) return;
                if (c is MonoBehaviour mb && !mb.destroyed) AwakeAndEnable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (!go.Running) return;
                if (!child.destroyed) Activate(child.gameObject);
            }
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (mb.destroyed || !mb.gameObject.Running) return;
            }
            if (mb.enabledValue && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                Coroutines.StopAll(mb);
                Disable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.Running) return;
            if (!mb.enabledValue) Disable(mb);
            else if (suspended == 0) AwakeAndEnable(mb);
        }

        // OnDisable for the whole tree, then OnDestroy; then the tree is gone (equals null).
        internal static void DestroyGameObject(GameObject go, bool callbacks)
        {
            if (go.destroyed || go.dying) return;
            go.dying = true;
            if (callbacks)
            {
                if (go.Running) Deactivate(go);
                SendDestroy(go);
            }
            go.transform.Detach();
            MarkDestroyed(go);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            foreach (Transform child in go.transform.children.ToArray()) SendDestroy(child.gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Disable(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        internal static void StartPass()
        {
            // Objects made during a Start get their own Start in the same frame.
            for (int round = 0; round < 10; round++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in RunningBehaviours())
                {
                    if (mb.started || !mb.awoken || !mb.enabledValue || mb.destroyed || !mb.gameObject.Running) continue;
                    mb.started = true;
                    any = true;
                    Call(mb, "Start");
                }
                if (!any) return;
            }
        }

        /// <summary>
        /// Update is the only per-frame message this pass calls; Unity's frame also calls
        /// FixedUpdate and LateUpdate.
        /// </summary>
        internal static void UpdatePass()
        {
            foreach (MonoBehaviour mb in RunningBehaviours())
            {
                if (!mb.started || !mb.enabledValue || mb.destroyed || !mb.gameObject.Running) continue;
                Call(mb, "Update");
            }
        }

        // The script's method of that name (any visibility or base class); an exception is printed and the run goes on.
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), name, arg != null ? arg.GetType() : null);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                // Any message method that returns an IEnumerator is run as a coroutine here; Unity
                // does this for Start, but an Awake or Update written that way never runs its
                // body.
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                PrintException(e.InnerException ?? e);
            }
        }

        static MethodInfo Find(Type type, string name, Type argType)
        {
            if (methods.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (argType != null && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        if (found == null || ps.Length == 1) found = m;
                    }
                }
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static void PrintException(Exception e)
        {
            // Only the first stack frame is printed here; Unity's log keeps the full trace.
            string where = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
            EngineHost.Print("exception " + e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " (" + where + ")" : ""));
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // What it waits for: a frame (yield null), a game time or the end of a frame.
        internal int readyFrame;
        internal double readyTime = double.MinValue;
        internal bool endOfFrame;
    }

    static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        internal static bool inFrame, inEndOfFramePass;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.Running || owner.destroyed)
            {
                EngineHost.Print("error: Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            running.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner) Stop(co);
        }

        internal static void Clear() => running.Clear();

        // Runs the coroutine until its next yield (nested IEnumerators run inside it).
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Lifecycle.PrintException(e);
                    Stop(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Stop(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                // Never resumed in the same pass: the next frame at the earliest.
                co.readyFrame = Time.frame + (inFrame ? 1 : 0);
                co.readyTime = double.MinValue;
                co.endOfFrame = false;
                if (y is WaitForSeconds w) co.readyTime = Time.now + w.seconds;
                else if (y is WaitForEndOfFrame)
                {
                    co.endOfFrame = true;
                    co.readyFrame = Time.frame + (inEndOfFramePass ? 1 : 0);
                }
                return;
            }
        }

        internal static void Run(bool endOfFramePass)
        {
            inEndOfFramePass = endOfFramePass;
            try
            {
                foreach (Coroutine co in running.ToArray())
                {
                    if (co.done || co.endOfFrame != endOfFramePass || Time.frame < co.readyFrame) continue;
                    if (Time.now < co.readyTime - 1e-6) continue;
                    Step(co);
                }
            }
            finally { inEndOfFramePass = false; }
        }
    }
}
