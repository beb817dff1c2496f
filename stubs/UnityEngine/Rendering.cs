// Stand-in for the game engine: draw-only parts (renderers, named placeholder assets, lights, particles, animator, canvas); they only keep their values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Placeholder assets have no content: create them with `new Material { name = "..." }` (likewise Sprite, Texture, AudioClip).
    public class Material : Object
    {
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public sealed class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    // A placeholder movie lasts `duration` seconds of real time (0: it ends at once).
    public sealed class MovieTexture : Texture
    {
        private bool m_Playing;
        private float m_Start;
        private float m_Played;

        public float duration { get; set; }
        public AudioClip audioClip { get; set; }
        public bool isPlaying { get { return m_Playing && Elapsed() < duration; } }

        private float Elapsed()
        {
            return m_Played + (m_Playing ? Time.realtimeSinceStartup - m_Start : 0f);
        }

        public void Play()
        {
            if (!m_Playing)
            {
                m_Start = Time.realtimeSinceStartup;
                m_Playing = true;
            }
        }

        public void Pause()
        {
            m_Played = Elapsed();
            m_Playing = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Played = 0f;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        /// <summary>
        /// Reading material returns this field itself, creating it once when it is null; Unity
        /// instead gives each renderer its own copy of the shared material on first read.
        /// </summary>
        [SerializeField] private Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // As in the engine, a renderer always has a material to change.
        public Material material { get { return m_Material ?? (m_Material = new Material { name = "Default-Material" }); } set { m_Material = value; } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private List<Vector3> m_Positions = new List<Vector3>();
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;

        public void SetColors(Color start, Color end)
        {
            m_StartColor = start;
            m_EndColor = end;
        }

        /// <summary>
        /// Writing past the end pads the list with zero vectors here, whereas Unity requires the
        /// index to be below positionCount.
        /// </summary>
        public void SetPosition(int index, Vector3 position)
        {
            while (m_Positions.Count <= index)
            {
                m_Positions.Add(Vector3.zero);
            }
            m_Positions[index] = position;
        }
    }

    public enum LightShadows
    {
        None = 0,
        Soft = 2,
    }

    public sealed class Light : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private LightShadows m_Shadows;

        public Color color { get { return m_Color; } set { m_Color = value; } }
        public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets isPlaying, which then stays true; Unity's isPlaying turns false once a
        /// non-looping system finishes.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
        }
    }

    // Keeps its parameters; a trigger is a bool parameter set to true.
    public sealed class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        /// <summary>
        /// Always true in this stub, whereas Unity reports false until the animator has a
        /// controller and is set up.
        /// </summary>
        public bool isInitialized { get { return true; } }

        public void SetBool(string name, bool value) { m_Parameters[name] = value; }
        public void SetFloat(string name, float value) { m_Parameters[name] = value; }
        public void SetInteger(string name, int value) { m_Parameters[name] = value; }
        public void SetTrigger(string name) { m_Parameters[name] = true; }
    }

    public sealed class Canvas : Behaviour
    {
        /// <summary>
        /// Fixed at 1 here, whereas Unity's value follows the canvas scaler and screen size.
        /// </summary>
        public float scaleFactor { get { return 1f; } }
    }
}
