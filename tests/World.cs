using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The stand-in is one world, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test in a clean world the way the program starts: a fresh stand-in, the game's
/// statics as they were before any game code ran, its own PlayerPrefs file, then the host's boot.
/// Test classes derive from it: xunit disposes each test's instance, which ends the world and removes
/// its PlayerPrefs file, so a run leaves no file behind.
/// </summary>
public class World : IDisposable
{
    static List<KeyValuePair<FieldInfo, object>> initialStatics;
    static string prefsFile;

    /// <summary>
    /// A new world with an empty PlayerPrefs file; <paramref name="prefs"/> may write saved data
    /// before the boot reads it.
    /// </summary>
    public static void Start(Action prefs = null, bool development = false)
    {
        End();
        prefsFile = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N") + ".playerprefs.json");
        StandIn.PrefsPath = prefsFile;
        prefs?.Invoke();
        Scenes.Boot(development);
    }

    /// <summary>
    /// Quits as the player does, then starts the program again on the same PlayerPrefs file.
    /// </summary>
    public static void Restart()
    {
        Application.Quit();
        string path = StandIn.PrefsPath;
        Clear();
        StandIn.PrefsPath = path;
        Scenes.Boot(false);
    }

    /// <summary>
    /// A new player who has seen the tutorial, in a real round on the first arena after the fade.
    /// </summary>
    public static void Play(Action prefs = null)
    {
        Start(() => { PlayerPrefs.SetInt("Saw Tutorial", 1); prefs?.Invoke(); });
        StandIn.Run(3);
        ManagerGameplay.instance.StartPlaying();
        StandIn.Run(3);
    }

    public static void Run(float seconds) { StandIn.Run(seconds); }

    /// <summary>A host command, e.g. "call UIPause.Continue"; returns what the host prints.</summary>
    public static string Do(string line) { return Commands.Execute(line); }

    /// <summary>Breaks the gem's limb (the head) with all its health: the character is defeated.</summary>
    public static void BreakGem(Character character)
    {
        Limb head = character.gem.GetComponentInParent<Limb>();
        head.Damage(head.transform.position, head.health);
    }

    /// <summary>
    /// A touch pressed and lifted at a world point, one frame each.
    /// </summary>
    public static void Tap(Vector3 world)
    {
        StandIn.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        StandIn.PressMouse(0);
        StandIn.Frame();
        StandIn.ReleaseMouse(0);
        StandIn.Frame();
    }

    public static Character Player { get { return ManagerGameplay.instance.player.character; } }
    public static Character Enemy { get { return ManagerGameplay.instance.ai.character; } }

    public static T Find<T>(string name) where T : Component
    {
        return Resources.FindObjectsOfTypeAll<T>().First(c => c.name == name);
    }

    public static object Get(object target, string field)
    {
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
    }

    public void Dispose() { End(); }

    /// <summary>Ends the world and removes the PlayerPrefs file of the last Start.</summary>
    static void End()
    {
        Clear();
        if (prefsFile != null) File.Delete(prefsFile);
        prefsFile = null;
    }

    static void Clear()
    {
        StandIn.Reset();
        if (initialStatics == null)
        {
            initialStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(ManagerData).Assembly.GetTypes())
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!field.IsLiteral && !type.ContainsGenericParameters)
                        initialStatics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
        }
        foreach (KeyValuePair<FieldInfo, object> entry in initialStatics)
        {
            // A kept collection (the joystick's axes) is emptied; everything else gets its first value back.
            if (entry.Key.IsInitOnly) (entry.Value as System.Collections.IDictionary)?.Clear();
            else entry.Key.SetValue(null, entry.Value);
        }
    }
}
