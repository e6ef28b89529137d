// Stand-in for Unity's Time, Application, Screen, PlayerPrefs and Debug (and the RuntimePlatform, UserAuthorization enums):
// the phone is an Android one (or the platform the UNITY_PLATFORM setting names); written from the documented API.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
    public enum UserAuthorization { WebCam = 1 }

    public static class Time
    {
        static float scale = 1f;
        public static float deltaTime { get; internal set; }          // the frame's time, scaled by timeScale
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }                // scaled time since the start
        // Real time since the start: the sum of the frames' real durations the host stepped (so tests stay deterministic).
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale
        {
            get => scale;
            set { if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative"); scale = value; }
        }

        internal static void BeginFrame(float unscaled)
        {
            frameCount++;
            unscaledDeltaTime = unscaled; deltaTime = unscaled * scale;
            time += deltaTime; realtimeSinceStartup += unscaled;
        }
        internal static void Reset()
        {
            scale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f; frameCount = 0;
        }
    }

    public static class Application
    {
        // Android, unless the setting UNITY_PLATFORM names another platform (e.g. IPhonePlayer).
        public static RuntimePlatform platform => Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform p) ? p : RuntimePlatform.Android;
        // The folder of the running program, so its "assets" folder is the apk's assets.
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        // -1: the platform's default rate (the player runs Android's 30 fps then).
        public static int targetFrameRate { get; set; } = -1;
        // The user grants the camera: the request is answered at once.
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode) => new AsyncOperation { isDone = true };
        public static bool HasUserAuthorization(UserAuthorization mode) => true;
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    // Kept in memory for the run (cleared by Host.Reset).
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static bool HasKey(string key) => prefs.ContainsKey(key);
        public static void DeleteAll() => prefs.Clear();
    }

    // Each line goes to standard output and to Host.Log.
    public static class Debug
    {
        public static void Log(object message) => Host.Write(Text(message));
        public static void LogWarning(object message) => Host.Write(Text(message));
        public static void LogError(object message) => Host.Write(Text(message));
        // As Unity logs an exception: "<Type>: <message>"; its stack trace goes to standard error.
        public static void LogException(Exception exception)
        {
            Host.Write(exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception.StackTrace);
        }
        // Debug.DrawRay draws only in the editor's Scene view, never in a player build: nothing to do on the phone.
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        static string Text(object message) => message == null ? "Null" : message.ToString();
    }
}
