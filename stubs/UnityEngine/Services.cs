// Engine stand-in: Application, Debug, PlayerPrefs, Camera, Social, ScreenCapture and the Analytics namespace (written from the callers, not from Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Fixed at false here; Unity returns true when the player runs inside the editor.
        /// </summary>
        public static bool isEditor => false;

        public static void OpenURL(string url) => EngineHost.Print("open url " + url);

        public static void Quit()
        {
            EngineHost.Print("application quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print("log: " + Text(message));
        public static void LogWarning(object message) => EngineHost.Print("warning: " + Text(message));
        public static void LogError(object message) => EngineHost.Print("error: " + Text(message));
        /// <summary>
        /// Draws nothing in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }

        static string Text(object message) => message == null ? "Null" : message.ToString();
    }

    // Kept in memory for the run (EngineHost.Reset empties it).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) =>
            values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key, string defaultValue = "") =>
            values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Does nothing, so values never reach disk, unlike Unity, which writes them to persistent
        /// storage.
        /// </summary>
        public static void Save() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public float aspect => EngineHost.ScreenAspect;

        // The first active, enabled camera on an object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Lifecycle.SceneObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }
    }

    // The sign-in stand-in: always signed in.
    public static class Social
    {
        public sealed class LocalUser
        {
            public void Authenticate(Action<bool> callback) => callback?.Invoke(true);
        }

        public static readonly LocalUser localUser = new LocalUser();

        public static void ShowLeaderboardUI() => EngineHost.Print("leaderboard shown");
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Only prints the name; Unity writes an image file.
        /// </summary>
        public static void CaptureScreenshot(string filename) => EngineHost.Print("screenshot " + filename);
    }
}

namespace UnityEngine.Analytics
{
    // Placeholder so the scripts' using compiles.
    public static class AnalyticsEvent { }
}
