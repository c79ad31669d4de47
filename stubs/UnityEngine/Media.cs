// Engine stand-in: rendering, sound and effect components and assets (Material, Renderer, Sprite, Animator, ParticleSystem, AudioClip, AudioSource), written from the scripts' calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public void Lerp(Material start, Material end, float t)
        {
            color = Color.Lerp(start.color, end.color, t);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        // Set once this renderer holds its own copy of the material (not copied by Instantiate).
        bool ownsMaterial;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        // As in Unity, reading material gives this renderer its own copy of the assigned one.
        public Material material
        {
            get
            {
                if (!ownsMaterial && m_Material != null)
                {
                    m_Material = new Material(m_Material);
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; ownsMaterial = false; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; ownsMaterial = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
        public Sprite() { }
    }

    public class Animator : Behaviour
    {
        // The state last asked for (there is no animation to run).
        public string playingState { get; private set; }

        public void Play(string stateName)
        {
            playingState = stateName;
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
        bool playing;

        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);

        public void Play() { playing = true; }
        public void Stop() { playing = false; }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public MinMaxGradient startColor
            {
                get { return system.m_StartColor; }
                set { system.m_StartColor = value; }
            }
        }

        public struct MinMaxGradient
        {
            public Color color;
            public Color colorMin;
            public Color colorMax;

            public MinMaxGradient(Color color) { this.color = color; colorMin = color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) { color = max; colorMin = min; colorMax = max; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public class AudioClip : Object
    {
        public int samples;
        public int channels;
        public int frequency;

        // Length in seconds.
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            return clip;
        }
    }

    /// <summary>
    /// The speaker stand-in: Play and PlayOneShot print "sound &lt;clip&gt; pitch &lt;p&gt; volume &lt;v&gt;"
    /// through EngineHost.Print.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        [SerializeField] float m_Volume = 1f;
        bool playing;
        float endTime;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        // True from Play until Stop, or until the clip has run its length at this pitch.
        public bool isPlaying => playing && (loop || Time.time < endTime);

        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            endTime = Time.time + clip.length / Math.Max(Math.Abs(pitch), 1e-4f);
            Speak(clip, 1f);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1f); }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null || !enabled || !gameObject.activeInHierarchy) return;
            Speak(oneShot, volumeScale);
        }

        void Speak(AudioClip sound, float volumeScale)
        {
            float heard = mute ? 0f : volume * volumeScale;
            EngineHost.Print("sound " + sound.name + " pitch " + Number(pitch) + " volume " + Number(heard));
        }

        static string Number(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
