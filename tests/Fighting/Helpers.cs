using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Fighting;

public partial class FightTests : World
{
    /// <summary>World.Play with the one-time hints seen, so none pauses the round.</summary>
    static void Play(Action prefs = null, bool development = false)
    {
        string[] seen = { "Saw Tutorial", "Lost Weapons For The First Time", "Died For The First Time", "Collected First Soul" };
        World.Start(() => { foreach (string key in seen) PlayerPrefs.SetInt(key, 1); prefs?.Invoke(); }, development);
        World.Run(3);
        ManagerGameplay.instance.StartPlaying();
        World.Run(3);
    }

    /// <summary>ManagerContent's items in order; the prefabs lack "Nothing".</summary>
    static readonly string[] items = { "Nothing", "Pulalker", "Kunaidur", "Boomboster", "Rattatacker", "Minipuffer", "Bottle", "Snowball", "Axe", "Soroka" };

    /// <summary>Saved choices of the back and front items, as the customisation room keeps them.</summary>
    static Action Arms(string back, string front)
    {
        return () => { PlayerPrefs.SetInt("Selected B Item", Array.IndexOf(items, back)); PlayerPrefs.SetInt("Selected F Item", Array.IndexOf(items, front)); };
    }

    static GameObject Prefab(string name) { return Prefabs.Items[Array.IndexOf(items, name) - 1]; }

    static Projectile[] Shots(Item item)
    {
        return Object.FindObjectsOfType<Projectile>().Where(p => item && p.item == item).ToArray();
    }

    /// <summary>The arm aims at the enemy's gem and fires once; returns the newest shot of its item.</summary>
    static Projectile Fire(Arm arm)
    {
        Item item = arm.item;
        arm.AimAt(Camera.main.WorldToScreenPoint(World.Enemy.gem.position));
        Settle(arm);
        return Shots(item).Last();
    }

    static void Settle(Arm arm)
    {
        Until(() => !arm.isAiming && !arm.isRecoiling && !arm.isRestoring);
    }

    static Collider2D Col(Component c) { return c.GetComponent<Collider2D>(); }

    static void Hit(Component a, Component b) { StandIn.Contact(Col(a), Col(b)); }

    static Limb Part(Character c, string name)
    {
        return c.GetComponentsInChildren<Limb>(true).First(l => l.name == name);
    }

    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 120 && !done(); i++) StandIn.Frame();
    }

    /// <summary>A host command at the screen point of a world point, e.g. "hold 800 400".</summary>
    static string Screen(string command, Vector3 world)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", command, p.x, p.y);
    }
}
