// Engine stand-in: rendering, sound and effect components and assets (Material, Renderer, Sprite, Animator, ParticleSystem, AudioClip, AudioSource), written from the scripts' calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;

        public void Lerp(Material start, Material end, float t) => color = Color.Lerp(start.color, end.color, t);
    }

    public class Renderer : Component
    {
        [SerializeField] Material m_Material;
        // Set once this renderer holds its own copy of the material (not copied by Instantiate).
        bool ownsMaterial;

        // As in Unity, reading material gives this renderer its own copy of the assigned one.
        public Material material
        {
            get
            {
                if (!ownsMaterial && m_Material != null)
                {
                    m_Material = new Material { name = m_Material.name, color = m_Material.color };
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set { m_Material = value; ownsMaterial = false; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class Sprite : Object { }

    public class Animator : Behaviour
    {
        public void Play(string stateName) { }   // there is no animation to run
    }

    public class ParticleSystem : Component
    {
        [SerializeField] MinMaxGradient m_StartColor = new MinMaxGradient(Color.white, Color.white);
        bool playing;

        public bool isPlaying => playing;
        public MainModule main => new MainModule(this);

        public void Play() { playing = true; }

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

            public MinMaxGradient(Color min, Color max) { color = max; }
        }
    }

    public class AudioClip : Object
    {
        public int samples;
        public int frequency;

        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    // The speaker stand-in: Play and PlayOneShot print "sound <clip> pitch <p> volume <v>".
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        [SerializeField] float m_Volume = 1f;
        bool playing;
        float endTime;

        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }

        // True from Play until Stop, or until the clip has run its length at this pitch.
        public bool isPlaying => playing && Time.time < endTime;

        public void Play()
        {
            if (clip == null || !enabled || !gameObject.activeInHierarchy) return;
            playing = true;
            endTime = Time.time + clip.length / Math.Max(Math.Abs(pitch), 1e-4f);
            Speak(clip);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null && enabled && gameObject.activeInHierarchy) Speak(oneShot);
        }

        void Speak(AudioClip sound) =>
            EngineHost.Print("sound " + sound.name + " pitch " + Number(pitch) + " volume " + Number(volume));

        static string Number(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
