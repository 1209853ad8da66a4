// Stand-in for the Unity engine (UnityEngine): time, saved preferences, input, levels, quality,
// logging, cameras, animators and renderers, keeping what is set on them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>0.02 inside FixedUpdate, the frame's scaled time in Update.</summary>
        public static float deltaTime { get; internal set; }
        /// <summary>The frame's real time, whatever the timeScale.</summary>
        public static float unscaledDeltaTime { get; internal set; }
        internal static double scaledTime;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this in-memory dictionary. Unlike Unity, nothing is written to disk,
        /// so DeleteAll or the end of the process loses them.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        public static bool GetKey(string name) { return held.Contains(name); }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) { Host.pendingLevel = index; }
        public static void LoadLevel(string name) { Host.pendingLevel = Host.levels.FindIndex(l => l.name == name); }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// This stub draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public class Camera : Behaviour
    {
        /// <summary>The enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get { return Host.SceneObjects().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled); }
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Animator : Behaviour
    {
        [SerializeField] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [SerializeField] Dictionary<string, int> ints = new Dictionary<string, int>();
        [SerializeField] Dictionary<string, float> floats = new Dictionary<string, float>();
        [SerializeField] Dictionary<int, float> weights = new Dictionary<int, float>();
        /// <summary>The triggers set and the state last played, for hosts and tests to read.</summary>
        public List<string> triggers = new List<string>();
        public string lastState;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.TryGetValue(name, out int v) ? v : 0; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }
        /// <summary>
        /// Triggers only pile up in this list. Unity resets a trigger once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        /// <summary>
        /// This only records the name; no state machine runs, whereas Unity switches the animator
        /// to that state.
        /// </summary>
        public void Play(string stateName) { lastState = stateName; }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Named by a using in Level1Manager; levels load through Application.LoadLevel.</summary>
    public static class SceneManager { }
}
