// Stand-in for the game engine's UnityEngine API: audio, animation, rendering and physics parts.
// They hold their state; nothing is drawn or heard, and bodies are not simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length { get; private set; }

        /// <summary>A clip with a name and a length, as the host makes them (no samples).</summary>
        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    /// <summary>Plays its clip in real time: playing from Play until Stop, or until the clip's
    /// length has passed unless it loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        double startedAt = -1;

        public AudioClip clip;
        public bool mute, loop, playOnAwake = true;
        public float volume = 1f;

        public bool isPlaying
        {
            get { return startedAt >= 0 && clip != null && (loop || Time.realTime - startedAt < clip.length); }
        }

        public void Play()
        {
            startedAt = Time.realTime;
        }

        public void Stop()
        {
            startedAt = -1;
        }
    }

    public sealed class AnimationClip : Object
    {
        /// <summary>Seconds.</summary>
        public float length { get; private set; }

        public static AnimationClip Create(string name, float length)
        {
            return new AnimationClip { name = name, length = length };
        }
    }

    public sealed class Animation : Behaviour
    {
        internal string playing;

        /// <summary>Starts the named animation.</summary>
        public bool Play(string animation)
        {
            playing = animation;
            return true;
        }

        /// <summary>Whether the named animation is the one last started.</summary>
        public bool IsPlaying(string name)
        {
            return playing == name;
        }
    }

    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float value) ? value : 0f;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;
    }

    public enum LightShadows { None, Soft }

    public sealed class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public static class RenderSettings
    {
        public static Material skybox;
        public static Color ambientLight;
        public static bool fog;
        public static Color fogColor;
        public static float fogDensity;
    }

    public sealed class Material : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class TextMesh : Component
    {
        public string text;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class MeshRenderer : Renderer
    {
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        float mass = 1f;
        public bool isKinematic, useGravity = true;

        /// <summary>A push away from the explosion (its centre taken upwardsModifier lower for the
        /// direction), weakening linearly to nothing at the radius, applied for one physics step.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 position = transform.position;
            float distance = Vector3.Distance(position, explosionPosition);
            if (isKinematic || (explosionRadius > 0f && distance > explosionRadius))
                return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = (position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            velocity += direction * (explosionForce * falloff * Time.fixedDeltaTime / mass);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>A collision message's argument; the game reads nothing from it.</summary>
    public sealed class Collision
    {
    }

    public static class Physics
    {
        /// <summary>Enabled colliders on active objects whose position lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Object.FindObjectsOfType<Collider>()
                .Where(c => Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
    }
}
