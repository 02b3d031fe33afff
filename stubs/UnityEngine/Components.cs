// Stand-in for UnityEngine's built-in components: Camera (orthographic, size 1, over the 1280x720 screen),
// Renderer/Material, Collider/BoxCollider, Rigidbody, Joint, AudioSource (silent) and
// AudioListener.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float OrthographicSize = 1f;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = OrthographicSize / (Screen.height / 2f);
            return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
        }
    }

    public class Renderer : Component
    {
        Material mat;
        public Material material
        {
            get { return mat ??= new Material { name = name }; }
            set { mat = value; }
        }
    }

    public class Collider : Behaviour { }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rotation) => transform.rotation = rotation;
    }

    public class Joint : Component
    {
        public Vector3 connectedAnchor { get; set; }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }
}
