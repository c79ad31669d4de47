// Engine stand-in: scenes (registered by the host as layout code), SceneManager and AsyncOperation (written from the callers, not from Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int frames;

        public float progress { get; internal set; }
    }

    static class SceneLoader
    {
        // A scene load by LoadSceneAsync takes about this long; its progress rises to 1 meanwhile.
        const float ASYNC_LOAD_TIME = 0.5f;

        internal static readonly Dictionary<string, Action> layouts = new Dictionary<string, Action>();
        static AsyncOperation pendingOperation;

        // Ends the old scene (but DontDestroyOnLoad trees), lays out the new one, then wakes it.
        internal static void Load(string name)
        {
            if (!layouts.TryGetValue(name, out Action layout))
                throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject root in Lifecycle.roots.ToArray())
                if (!root.dontDestroyOnLoad) Lifecycle.DestroyGameObject(root, true);
            Time.levelLoad = Time.now;
            Lifecycle.suspended++;
            try { layout(); }
            finally { Lifecycle.suspended--; }
            foreach (GameObject root in Lifecycle.roots.ToArray())
                if (!root.destroyed) Lifecycle.Activate(root);
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            if (!layouts.ContainsKey(name))
                throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingOperation = new AsyncOperation { sceneName = name };
            return pendingOperation;
        }

        // At the start of each frame: a pending async load rises to 1, then happens.
        internal static void Step()
        {
            AsyncOperation op = pendingOperation;
            if (op == null) return;
            if (op.progress >= 1f)
            {
                pendingOperation = null;
                Load(op.sceneName);
            }
            else
            {
                op.frames++;
                op.progress = Math.Min(1f, op.frames * EngineHost.FRAME_TIME / ASYNC_LOAD_TIME);
            }
        }

        internal static void Clear() => pendingOperation = null;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName) => SceneLoader.LoadAsync(sceneName);
    }
}
