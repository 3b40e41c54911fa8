// Stands in for the engine's built-in components. No physics, drawing, animation or sound runs
// here: each keeps the state that the scripts set and read.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public class Collider : Component
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class SpriteRenderer : Component
    {
        public bool enabled { get; set; } = true;
        public Color color { get; set; } = Color.white;
    }

    public class Animator : Behaviour
    {
        public static int StringToHash(string name)
        {
            return name.GetHashCode();
        }

        public void SetTrigger(int id)
        {
        }
    }

    public class AudioSource : Component
    {
        // With no clip to end, a source plays until it is stopped.
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class ParticleSystem : Component
    {
        // Plays from the start, as the engine's particle systems do by default.
        public bool isStopped { get; private set; }

        public void Play()
        {
            isStopped = false;
        }

        public void Stop()
        {
            isStopped = true;
        }
    }
}
