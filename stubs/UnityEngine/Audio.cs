// Stand-in for the game engine: audio clip placeholder and audio source (keeps its clip, pitch and playing flag; no sound).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Pitch = 1f;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = m_Clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
