// Stand-in for the Unity engine's static services: Time, Input, Screen, Application, Debug,
// JsonUtility, SceneManager, Social, AndroidJavaClass; and the namespaces the scripts import.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        internal static float levelLoadTime;

        internal static void Advance()
        {
            unscaledDeltaTime = EngineHost.FrameTime;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
        }

        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = levelLoadTime = 0f; timeScale = 1f; }
    }

    public enum KeyCode { None, UpArrow, DownArrow, S, P }

    /// <summary>The mouse stands for the finger; the host sets it.</summary>
    public static class Input
    {
        internal static bool held, released;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && released;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        internal static void EndFrame() { released = false; keys.Clear(); }
        internal static void Reset() { held = false; EndFrame(); }
    }

    public struct Resolution { public int width, height; }

    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = ".";
        public static string temporaryCachePath { get; set; } = ".";
        public static string productName { get; set; } = "Game";
        /// <summary>The package id; Unity's default for a company left unset.</summary>
        public static string identifier => "com.DefaultCompany." + productName;
        public static int targetFrameRate { get; set; } = -1;
        public static void OpenURL(string url) => Console.WriteLine("[url] " + url);
    }

    public static class Debug
    {
        /// <summary>One line on standard output.</summary>
        public static void Log(object message) => Console.WriteLine(message?.ToString().Replace('\n', ' '));
        public static void LogError(object message) => Log("ERROR: " + message);
    }

    /// <summary>Public fields, nested arrays; malformed text throws ArgumentException.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    /// <summary>Passes each call to the active platform.</summary>
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }

    /// <summary>Prints the static call that would cross into Java.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args) => Console.WriteLine("[android] " + className + "." + methodName + "()");
        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the start of the next frame every object not kept on load is destroyed and the scene built.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.LoadScene(sceneBuildIndex);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }
}

// Namespaces the scripts import without using any of their members.
namespace UnityEngine.Rendering { static class Placeholder { } }
namespace UnityEngine.SocialPlatforms.GameCenter { static class Placeholder { } }
namespace UnityEngine.SocialPlatforms.Impl { static class Placeholder { } }
