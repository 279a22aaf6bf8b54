/*
 * Stand-in for the Unity engine: the built-in components and assets that the game uses. They keep
 * the state that the game writes and reads; nothing is drawn or heard, and clips and shaders are
 * blank placeholders. The host sets CharacterController.isGrounded, since nothing collides here.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public bool isGrounded;

        public void Move(Vector3 motion) => transform.position = transform.position + motion;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Material : Object
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Vector2 mainTextureOffset;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetColor(string propertyName, Color value) => properties[propertyName] = value;
        public Color GetColor(string propertyName) => properties.TryGetValue(propertyName, out object v) ? (Color)v : default;
        public void SetFloat(string propertyName, float value) => properties[propertyName] = value;
        public float GetFloat(string propertyName) => properties.TryGetValue(propertyName, out object v) ? (float)v : 0f;

        internal Material Copy()
        {
            var copy = (Material)MemberwiseClone();
            copy.properties = new Dictionary<string, object>(properties);
            return copy;
        }
    }

    public class Shader : Object
    {
    }

    public class Animator : Component
    {
        internal Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool v) && v;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f, spatialBlend, pitch = 1f, maxDistance = 500f;
        public int priority = 128;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => isPlaying = true;
    }

    public class Light : Component
    {
        public float intensity = 1f;
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, duration = 5f, time;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>There are no particles to clear: only the system's settings are kept.</summary>
        public void Clear() { }
        /// <summary>Restarts the system and runs it on for the given seconds.</summary>
        public void Simulate(float seconds) => time = seconds;
    }
}
