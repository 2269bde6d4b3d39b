// Stand-in for the Unity engine: 2D physics as data plus simple motion (no collision solving).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    public enum RigidbodyInterpolation2D
    {
        None,
        Interpolate,
        Extrapolate
    }

    public enum CollisionDetectionMode2D
    {
        Discrete,
        Continuous
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    /// <summary>
    /// A body: a Dynamic one moves by its velocity and gravity every frame; Kinematic and Static
    /// ones stay put. Forces change the velocity at once.
    /// </summary>
    public class Rigidbody2D : Component
    {
        [NonSerialized] public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public RigidbodyConstraints2D constraints;
        public RigidbodyInterpolation2D interpolation;
        public CollisionDetectionMode2D collisionDetectionMode;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        /// <summary>A force changes the velocity by force / mass over this frame, an impulse by impulse / mass.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity = velocity + force * ((mode == ForceMode2D.Impulse ? 1 : Time.deltaTime) / mass);
            }
        }

        /// <summary>As AddForce (no rotation is simulated).</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
        }

        /// <summary>
        /// Moves the active Dynamic bodies. New world positions come from the old ones, then are
        /// set in creation order, so a body under a moving body still ends where it should.
        /// </summary>
        internal static void Simulate(List<Component> live)
        {
            float dt = Time.deltaTime;
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            List<Vector3> targets = new List<Vector3>();
            foreach (Component c in live)
            {
                Rigidbody2D body = c as Rigidbody2D;
                if (body == null || body.destroyed || body.bodyType != RigidbodyType2D.Dynamic || !body.gameObject.activeInHierarchy || dt <= 0)
                {
                    continue;
                }
                Vector2 v = (body.velocity + Physics2D.gravity * (body.gravityScale * dt)) * (1 / (1 + body.drag * dt));
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
                {
                    v.x = 0;
                }
                if ((body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
                {
                    v.y = 0;
                }
                body.velocity = v;
                bodies.Add(body);
                targets.Add(body.transform.position + (Vector3)(v * dt));
            }
            for (int i = 0; i < bodies.Count; i++)
            {
                bodies[i].transform.position = targets[i];
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    /// <summary>Bounciness and friction settings (kept only).</summary>
    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
        public float bounciness;
    }

    /// <summary>What OnCollisionEnter2D gets: the other object and its collider.</summary>
    public class Collision2D
    {
        internal Collision2D(GameObject other, Collider2D collider)
        {
            gameObject = other;
            this.collider = collider;
        }

        public GameObject gameObject { get; private set; }

        public Collider2D collider { get; private set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    /// <summary>A joint; its settings are kept, nothing is solved.</summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    public class FixedJoint2D : AnchoredJoint2D
    {
    }

    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useLimits;
        public JointAngleLimits2D limits;
    }

    public struct JointAngleLimits2D
    {
        public float min;
        public float max;
    }
}
