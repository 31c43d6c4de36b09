// Stand-in for UnityEngine's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, PhysicsMaterial2D,
// joints, Collision2D, ContactPoint2D, RaycastHit2D and Physics2D. Nothing is simulated: bodies keep the
// values they are given; contacts come only from StandIn.Contact.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public enum CollisionDetectionMode2D { Discrete = 0 }

    /// <summary>A body that holds its velocity and settings; it does not move by itself.</summary>
    public sealed class Rigidbody2D : Component
    {
        Vector2 linearVelocity;
        float spin;
        bool asleep;

        public float gravityScale { get; set; } = 1f;
        public RigidbodyType2D bodyType { get; set; }
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        /// <summary>A change of velocity wakes the body.</summary>
        public Vector2 velocity
        {
            get { return linearVelocity; }
            set { if (value != linearVelocity) asleep = false; linearVelocity = value; }
        }

        public float angularVelocity
        {
            get { return spin; }
            set { if (value != spin) asleep = false; spin = value; }
        }

        /// <summary>velocity += force on a dynamic body (mass 1); kinematic and static bodies take no force.</summary>
        public void AddForce(Vector2 force) { if (bodyType == RigidbodyType2D.Dynamic) velocity += force; }

        /// <summary>True after Sleep until WakeUp or a velocity change, and while the body is still.</summary>
        public bool IsSleeping() { return asleep || (linearVelocity == Vector2.zero && spin == 0f); }
        public void Sleep() { asleep = true; }
        public void WakeUp() { asleep = false; }
    }

    public sealed class PhysicsMaterial2D : Object
    {
        public float bounciness { get; set; }
    }

    /// <summary>A collider; its bounds are a point at the transform unless a shape says otherwise.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        /// <summary>The body on this object or the nearest ancestor.</summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(true); } }

        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        /// <summary>Centred on the offset in world space, size times the absolute lossy scale, flat in z.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0));
            }
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 connectedAnchor { get; set; }
    }

    public sealed class HingeJoint2D : AnchoredJoint2D { }

    /// <summary>Pulls its anchor towards a world target (held values only).</summary>
    public sealed class TargetJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 target { get; set; }
        public bool autoConfigureTarget { get; set; } = true;
        public float dampingRatio { get; set; } = 1f;
        public float frequency { get; set; } = 5f;
    }

    /// <summary>What OnCollisionEnter2D receives: the other side as collider, this side as otherCollider.</summary>
    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public Transform transform { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        static (int, int) Pair(Collider2D a, Collider2D b)
        {
            if (Object.IsNull(a) || Object.IsNull(b)) throw new ArgumentNullException(Object.IsNull(a) ? "collider1" : "collider2");
            return a.id < b.id ? (a.id, b.id) : (b.id, a.id);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(collider1, collider2)); else ignored.Remove(Pair(collider1, collider2));
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return ignored.Contains(Pair(collider1, collider2));
        }

        /// <summary>
        /// A ray along z (the scripts' only kind; its 2D direction is zero): the oldest enabled, active
        /// collider in the mask whose bounds hold the origin point, hit at that point.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            foreach (Object o in Engine.FindLive(typeof(Collider2D), false))
            {
                Collider2D c = (Collider2D)o;
                Bounds b = c.bounds;
                if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && b.Contains(new Vector3(origin.x, origin.y, b.center.z)))
                    return new RaycastHit2D { collider = c, point = origin };
            }
            return new RaycastHit2D();
        }
    }
}
