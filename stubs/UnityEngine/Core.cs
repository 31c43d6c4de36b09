// Stand-in for UnityEngine's Time, Input, KeyCode, Debug, Screen, Application, SystemLanguage and
// LayerMask. Values come from the frame loop and the stand-in-only calls of StandIn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Frame timing: deltaTime is the frame time times timeScale, unscaledDeltaTime the frame time.</summary>
    public static class Time
    {
        internal static double timeD, unscaledTimeD;

        public static float deltaTime { get; private set; } = StandIn.FrameTime;
        public static float unscaledDeltaTime { get; private set; } = StandIn.FrameTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame()
        {
            frameCount++;
            unscaledDeltaTime = StandIn.FrameTime;
            deltaTime = StandIn.FrameTime * timeScale;
            timeD += deltaTime;
            unscaledTimeD += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            timeD = unscaledTimeD = 0;
            frameCount = 0;
            deltaTime = unscaledDeltaTime = StandIn.FrameTime;
        }
    }

    /// <summary>Mouse and keys as StandIn sets them; Down/Up flags last one frame.</summary>
    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void EndFrame()
        {
            Array.Clear(down, 0, 3);
            Array.Clear(up, 0, 3);
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            Array.Clear(held, 0, 3);
            mouse = Vector3.zero;
        }
    }

    /// <summary>The keys the scripts read, with Unity's values.</summary>
    public enum KeyCode { U = 117 }

    /// <summary>Logging to standard error; isDebugBuild is set through StandIn.DebugBuild.</summary>
    public static class Debug
    {
        public static bool isDebugBuild { get; internal set; }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; } = 1080;
    }

    public static class Application
    {
        internal static bool quitRequested;
        internal static readonly List<string> openedUrls = new List<string>();

        public static int targetFrameRate { get; set; } = -1;
        public static bool isMobilePlatform { get { return false; } }
        public static SystemLanguage systemLanguage { get; internal set; } = LanguageOfCulture();

        /// <summary>The version of the program that runs the game (its informational version).</summary>
        public static string version
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                string v = entry?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion
                    ?? entry?.GetName().Version?.ToString() ?? "";
                int plus = v.IndexOf('+');
                return plus >= 0 ? v.Substring(0, plus) : v;
            }
        }

        /// <summary>OnApplicationQuit to every script, PlayerPrefs saved, then the host is asked to stop.</summary>
        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
            quitRequested = true;
        }

        /// <summary>Only records the address (read through StandIn.OpenedUrls).</summary>
        public static void OpenURL(string url) { openedUrls.Add(url); }

        // The machine's UI culture, by its English name ("Russian", "English", ...).
        static SystemLanguage LanguageOfCulture()
        {
            CultureInfo c = CultureInfo.CurrentUICulture;
            while (!c.IsNeutralCulture && !Equals(c.Parent, CultureInfo.InvariantCulture) && !Equals(c, CultureInfo.InvariantCulture)) c = c.Parent;
            return Enum.TryParse(c.EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;
        }

        internal static void Reset()
        {
            quitRequested = false;
            openedUrls.Clear();
            systemLanguage = LanguageOfCulture();
            targetFrameRate = -1;
        }
    }

    /// <summary>The languages the scripts tell apart (by name), with Unity's values; any other is Unknown.</summary>
    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

    /// <summary>A bit mask of layers; the layer names are those of the game's project settings.</summary>
    public struct LayerMask
    {
        static readonly string[] names = new string[32];

        static LayerMask()
        {
            string[] used = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Limb",
                "Inactive Limb", "Item", "Inactive Item", "Projectile", "Missed Projectile", "Garbage", "Arena" };
            Array.Copy(used, names, used.Length);
        }

        public static int NameToLayer(string layerName) { return layerName == null ? -1 : Array.IndexOf(names, layerName); }
    }
}
