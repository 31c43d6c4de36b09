// Stand-in for UnityEngine's rendering side: Camera (orthographic conversions), Renderer, SpriteRenderer,
// TrailRenderer, Sprite, Canvas, Animator and ParticleSystem. They hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera; converts between screen pixels and world units.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindLive(typeof(Camera), false))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (p.x - Screen.width / 2f) * UnitsPerPixel, cam.y + (p.y - Screen.height / 2f) * UnitsPerPixel, cam.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 cam = transform.position;
            return new Vector3((w.x - cam.x) / UnitsPerPixel + Screen.width / 2f, (w.y - cam.y) / UnitsPerPixel + Screen.height / 2f, w.z - cam.z);
        }
    }

    /// <summary>Base of the renderers: enabled, sorting and bounds.</summary>
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipY { get; set; }

        /// <summary>The sprite's bounds scaled by the lossy scale, at the transform's position.</summary>
        public override Bounds bounds
        {
            get
            {
                if (!sprite) return base.bounds;
                Vector3 s = transform.lossyScale, size = sprite.bounds.size;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), size.z * Mathf.Abs(s.z)));
            }
        }
    }

    public sealed class TrailRenderer : Renderer { }

    /// <summary>A piece of art: only its name and its bounds in world units (made by StandIn.CreateSprite).</summary>
    public sealed class Sprite : Object
    {
        internal Bounds spriteBounds;
        internal Sprite(Bounds bounds) { spriteBounds = bounds; }
        public Bounds bounds { get { return spriteBounds; } }
    }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    /// <summary>Remembers the state last played (read through StandIn.AnimatorState).</summary>
    public sealed class Animator : Behaviour
    {
        internal string state;
        public void Play(string stateName) { state = stateName; }
    }

    /// <summary>A colour setting of a particle system; a plain colour converts to it.</summary>
    public struct MinMaxGradient
    {
        public Color color { get; set; }
        public MinMaxGradient(Color color) { this.color = color; }
        public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
    }

    /// <summary>Emits nothing; its modules write through to the system, as Unity's module structs do.</summary>
    public sealed class ParticleSystem : Component
    {
        MinMaxGradient startColorValue = new MinMaxGradient(Color.white);
        bool emissionEnabled = true;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor
            {
                get { return system.startColorValue; }
                set { system.startColorValue = value; }
            }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }
    }
}
