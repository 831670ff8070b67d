// Stand-in for UnityEngine's Canvas, ParticleSystem, Light and AudioSource (Unity is not here): they keep the
// values the game sets; nothing is drawn or heard. ParticleSystem counts emitted particles, AudioSource records
// whether it is playing.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;

        // Layout is not rebuilt by this stand-in; positions are what the code sets.
        public static void ForceUpdateCanvases()
        {
        }
    }

    public class ParticleSystem : Component
    {
        // Host-facing (not in Unity): particles emitted so far.
        public int EmittedCount;

        public void Emit(int count)
        {
            EmittedCount += count;
        }
    }

    public class Light : Behaviour
    {
        public float range = 10f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        // Host-facing (not in Unity): how many times Play was called.
        public int PlayCount;

        private bool m_IsPlaying;

        public bool isPlaying
        {
            get { return m_IsPlaying; }
        }

        public void Play()
        {
            m_IsPlaying = true;
            PlayCount++;
        }

        public void Stop()
        {
            m_IsPlaying = false;
        }
    }
}
