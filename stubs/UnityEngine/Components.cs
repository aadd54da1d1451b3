// Stand-in for the engine (UnityEngine): the built-in components and assets (Camera, Rigidbody, colliders, particles, audio, texture, text, material); state only, nothing is simulated.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first Camera in the scene that is active and enabled.
        public static Camera main
        {
            // Chooses by active and enabled state only, unlike Unity, which returns the first
            // enabled camera tagged MainCamera.
            get
            {
                foreach (var c in Engine.cameras)
                    if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy) return c;
                return null;
            }
        }

        public static Camera mainCamera => main;
        /// <summary>
        /// The ray starts at the screen point itself and points along +z, whereas Unity projects
        /// the point through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(position, new Vector3(0, 0, 1));
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit { }

    public static class Physics
    {
        // No colliders are simulated: nothing is ever hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default;
            return false;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
        /// <summary>
        /// Every name gives 8, unlike Unity, which returns the layer's index, or -1 when no such
        /// layer exists.
        /// </summary>
        public static int NameToLayer(string layerName) => 8;
    }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public class Collision
    {
        public Collision(GameObject gameObject) { this.gameObject = gameObject; }
        public GameObject gameObject { get; }
    }

    public class ParticleSystem : Component
    {
        float startTime;

        public bool isPlaying { get; private set; }
        public float time => isPlaying ? Time.time - startTime : 0;   // scaled seconds since Play
        public int particleCount => 0;
        public void Play() { isPlaying = true; startTime = Time.time; }
        public void Stop() { isPlaying = false; }
        public int GetParticles(Particle[] particles) => 0;
        public void SetParticles(Particle[] particles, int size) { }

        public struct Particle
        {
            public Vector3 velocity { get; set; }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        public float time { get; set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    public class Texture : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() => text;
    }

    public class Material
    {
        public Vector2 mainTextureOffset { get; set; }
    }
}
