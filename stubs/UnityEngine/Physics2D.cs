// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D, Collision2D, Physics2D, LayerMask): bodies move by velocity and gravity each fixed step; there is no collision detection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        // One fixed step for every body of an active object in the scene.
        internal static void Step(float dt)
        {
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in EngineLoop.s_Objects)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is Rigidbody2D && !c.m_Destroyed)
                    {
                        bodies.Add((Rigidbody2D)c);
                    }
                }
            }
            foreach (Rigidbody2D body in bodies)
            {
                if (!body.m_Destroyed && body.gameObject.activeInHierarchy && body.gameObject.inScene)
                {
                    body.Step(dt);
                }
            }
        }
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        /// <summary>
        /// Velocity changes at once here, and ForceMode2D.Force is scaled by Time.fixedDeltaTime.
        /// Unity accumulates the force and applies it during the next simulation step, so a
        /// velocity read right after the call differs.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            velocity += mode == ForceMode2D.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static)
            {
                return;
            }
            Vector2 v = velocity;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                v += Physics2D.gravity * gravityScale * dt;
                v *= 1f / (1f + dt * drag);
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                v.x = 0f;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                v.y = 0f;
            }
            velocity = v;
            transform.position += (Vector3)(v * dt);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    // What OnCollisionEnter2D and friends receive; built by whoever delivers the collision.
    public class Collision2D
    {
        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
            rigidbody = other.GetComponent<Rigidbody2D>();
        }

        public GameObject gameObject { get; private set; }
        public Collider2D collider { get; private set; }
        public Rigidbody2D rigidbody { get; private set; }
    }

    public struct LayerMask
    {
        // Unity's builtin layers 0..5, then the game's own layers from 8.
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ground", "Trap", "End", "Upside", "Fan", "MaraGround", "hero", "EndlessFirst"
        };

        public static string LayerToName(int layer)
        {
            return layer >= 0 && layer < s_Names.Length ? s_Names[layer] : "";
        }

        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName);
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    /// <summary>
    /// Unity also defines Kinematic = 1, which this enum lacks.
    /// </summary>
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Static = 2
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4
    }
}
