// Stand-in for the Unity engine: the built-in components and assets that the game's scripts use. They hold
// state only: nothing is simulated, rendered or heard.
namespace UnityEngine
{
    public class Camera : Behaviour { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true;
        public bool isKinematic;

        // A force on a body of mass 1 over one physics step of 0.02 s.
        public void AddForce(Vector3 force) => velocity += force * 0.02f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class WheelCollider : Collider { }

    /// <summary>What the physics engine hands to OnCollisionEnter: the object that was hit.</summary>
    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[1];

        public Material material
        {
            get => materials.Length > 0 ? materials[0] : null;
            set
            {
                if (materials.Length == 0) materials = new Material[1];
                materials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object { }

    public class ParticleEmitter : Component { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }
}
