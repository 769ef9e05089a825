// Stand-in for Unity's built-in components (UnityEngine, UnityEngine.UI). Nothing is drawn or heard:
// renderers, particles, sound and animation keep only what the scripts set. There is no collision
// detection either: contacts come from the program that plays the engine's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public Color startColor;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Animator : Behaviour
    {
        // No animation plays here.
        public void SetTrigger(string name) { }
    }

    public enum ForceMode { Force }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        Vector3 force;

        public void AddForce(Vector3 value, ForceMode mode) => force += value;

        // One physics step, of unit mass and no gravity: force into velocity, velocity into position.
        internal void Step(float deltaTime)
        {
            velocity += force * deltaTime;
            force = Vector3.zero;
            transform.position += velocity * deltaTime;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(Transform other) => transform = other;
        public Transform transform { get; }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }
}
