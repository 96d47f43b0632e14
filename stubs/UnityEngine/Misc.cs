// Stand-in for the rest of the Unity engine that the game calls: Application, Screen, Input (no keys down),
// PlayerPrefs (kept in memory), Debug (to standard error), SystemInfo, Handheld, the Android bridge
// (no Android device here: calls are logged and do nothing, but for the Fenrolin rankings of FenrolinDevice.cs), components the renderer and audio own
// (Camera, Renderer, AudioSource, ParticleSystem, colliders: plain state only), attributes, SocialPlatforms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static void Quit() { Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
        public static int sleepTimeout;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string def) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : def; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int def) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : def; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float def) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : def; }
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogException(Exception e) { Log("Exception: " + e); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = Environment.MachineName;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bg, FullScreenMovieControlMode mode) { Debug.Log("PlayFullScreenMovie " + path); return true; }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public void Call(string method, params object[] args) { if (!FenrolinDevice.Call(method, args)) Debug.Log("Android " + className + "." + method + "(" + string.Join(", ", args) + ") (no device here)"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string field) { return (T)Activator.CreateInstance(typeof(T), className + "." + field); }
    }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public struct CharacterInfo { public float width; }

    public class Font : Object
    {
        /// <summary>No font art here: no glyph is known.</summary>
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style) { info = new CharacterInfo(); return false; }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera") ?? GameObject.Find("Camera"); return go == null ? null : go.GetComponent<Camera>(); } }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>No sound device here: the clip is not played.</summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { }
    }

    public class ParticleSystem : Component
    {
        /// <summary>No particles are drawn here: a system has always played out.</summary>
        public bool isStopped { get { return true; } }
        public bool enableEmission = true;
        public float startSize = 1f;
        public void Play() { }
    }

    /// <summary>A prefab's Animation: no clip is drawn here, but its clip plays from the object's start, and at its
    /// event time the clip's events call their functions on the object, as Unity's AnimationEvents do.
    /// Prefabs.xml gives a placeholder prefab's event time and functions.</summary>
    public class Animation : MonoBehaviour
    {
        public float eventTime;
        public string[] events;
        private float started;

        void Start() { started = Time.time; }

        void Update()
        {
            if (events == null || Time.time < started + eventTime) return;
            string[] fired = events;
            events = null;
            foreach (string e in fired) gameObject.SendMessage(e, SendMessageOptions.DontRequireReceiver);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

}

namespace UnityEngine.SocialPlatforms
{
    // Game Center / Google Play sign-in: nothing of it is called here; the namespace is named by a using line.
    internal class Social { }
}
