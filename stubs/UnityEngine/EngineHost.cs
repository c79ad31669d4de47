// Engine stand-in: EngineHost (what a host uses to run the game: scenes, frames, input, the screen), Time and Input (written from the callers, not from Unity's code).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FRAME_TIME = 1f / 60f;

        public static Action<string> Output = Console.WriteLine;
        public static float ScreenAspect = 9f / 16f;
        public static bool QuitRequested;

        public static event Action<float> Ticked;
        public static event Action Resetting;

        public static void Print(string line) => Output?.Invoke(line);

        public static void RegisterScene(string name, Action layout) => SceneLoader.layouts[name] = layout;

        public static void LoadScene(string name) => SceneLoader.Load(name);

        // Scene load, input, Start, Update, coroutines, tweens, physics, end-of-frame coroutines; then the clock.
        public static void RunFrame()
        {
            Coroutines.inFrame = true;
            try
            {
                SceneLoader.Step();
                Input.BeginFrame();
                Lifecycle.StartPass();
                Lifecycle.UpdatePass();
                Coroutines.Run(false);
                try
                {
                    Ticked?.Invoke(Time.deltaTime);
                }
                catch (Exception e)
                {
                    Lifecycle.PrintException(e);
                }
                // Physics steps once per frame here, after Update and the coroutines, by the
                // scaled frame time; Unity steps it in its fixed-timestep loop before Update, zero
                // or more times a frame.
                Physics.Step(Time.deltaTime);
                Coroutines.Run(true);
            }
            finally
            {
                Coroutines.inFrame = false;
                Time.now += Time.deltaTime;
                Time.frame++;
                Input.EndFrame();
            }
        }

        public static void RunSeconds(float seconds)
        {
            double end = Time.now + seconds - 1e-6;
            int frames = 0, maxFrames = (int)Math.Ceiling(seconds / FRAME_TIME);
            while (!QuitRequested && Time.now < end)
            {
                RunFrame();
                // With the clock stopped (timeScale 0), real frames still count.
                if (Time.timeScale <= 0 && ++frames >= maxFrames) break;
            }
        }

        public static void QueueMouseDown(int button) => Input.pendingMouse.Add(button);
        public static void QueueKey(KeyCode key) => Input.pendingKeys.Add(key);

        // An object in no scene: no lifecycle, not found, not shown; copies of it are scene objects.
        public static GameObject CreatePrefab(string name)
        {
            GameObject go = new GameObject(name);
            Lifecycle.roots.Remove(go);
            go.prefabRoot = true;
            Lifecycle.prefabs.Add(go);
            return go;
        }

        public static IEnumerable<GameObject> AllObjects() => Lifecycle.SceneObjects();

        // The renderer stand-in: what the screen shows, in hierarchy order.
        public static List<string> DescribeScreen()
        {
            var lines = new List<string>();
            foreach (GameObject go in Lifecycle.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Text text && text.enabled)
                        lines.Add("text " + go.name + ": " + text.text);
                    else if (c is Image image && image.enabled)
                        lines.Add("image " + go.name + (image.fillAmount < 1 ? " fill " + F2(image.fillAmount) : ""));
                    else if (c is MeshRenderer)
                    {
                        Vector3 p = go.transform.position;
                        lines.Add("object " + go.name + " (" + F2(p.x) + ", " + F2(p.y) + ", " + F2(p.z) + ")");
                    }
                }
            }
            return lines;
        }

        static string F2(float v) => v.ToString("F2", CultureInfo.InvariantCulture);

        // Fresh state for a test; registered scenes are kept.
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (GameObject go in Lifecycle.roots.ToArray()) Lifecycle.DestroyGameObject(go, false);
            foreach (GameObject go in Lifecycle.prefabs.ToArray()) Lifecycle.DestroyGameObject(go, false);
            Lifecycle.roots.Clear();
            Lifecycle.prefabs.Clear();
            Lifecycle.suspended = 0;
            Coroutines.Clear();
            SceneLoader.Clear();
            PlayerPrefs.DeleteAll();
            Time.now = 0;
            Time.levelLoad = 0;
            Time.frame = 0;
            Time.timeScale = 1;
            Input.Clear();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            QuitRequested = false;
        }
    }

    public static class Time
    {
        internal static double now, levelLoad;
        internal static int frame;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Every frame lasts exactly 1/60 s times timeScale here; Unity measures the real time
        /// between frames.
        /// </summary>
        public static float deltaTime => EngineHost.FRAME_TIME * timeScale;
        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)(now - levelLoad);
    }

    public static class Input
    {
        internal static HashSet<int> pendingMouse = new HashSet<int>();
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static HashSet<int> mouseDown = new HashSet<int>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Only presses queued through EngineHost count here: a press queued between frames reads
        /// as down for the whole next frame, then clears; Unity reads the device.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void BeginFrame()
        {
            mouseDown = pendingMouse;
            keysDown = pendingKeys;
            pendingMouse = new HashSet<int>();
            pendingKeys = new HashSet<KeyCode>();
        }

        internal static void EndFrame()
        {
            mouseDown.Clear();
            keysDown.Clear();
        }

        internal static void Clear()
        {
            EndFrame();
            pendingMouse.Clear();
            pendingKeys.Clear();
        }
    }
}
