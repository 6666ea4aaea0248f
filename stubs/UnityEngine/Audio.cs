// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener: silent clips; a source "plays" for the clip's length by game time.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // A microphone clip reads its samples from what the host feeds the Microphone.
        internal bool m_Microphone;

        public int samples { get; internal set; }
        public int frequency { get; internal set; }

        public float length
        {
            get { return frequency == 0 ? 0f : (float)samples / frequency; }
        }

        internal static AudioClip Silent(string name)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.frequency = 44100;
            clip.samples = 44100;
            return clip;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (m_Microphone)
            {
                Microphone.Read(this, data, offsetSamples);
            }
            else
            {
                // Non-microphone clips read as all zeros here, whereas Unity returns the clip's
                // stored samples.
                Array.Clear(data, 0, data.Length);
            }
            return true;
        }
    }

    public sealed class AudioSource : Behaviour, IEngineTick
    {
        float m_Time;
        bool m_Playing;
        bool m_Paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused; }
        }

        public void Play()
        {
            m_Time = 0f;
            m_Playing = clip != null;
            m_Paused = false;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_Time = 0f;
        }

        public void Pause()
        {
            m_Paused = true;
        }

        void IEngineTick.Tick()
        {
            float dt = Time.unscaledDeltaTime;
            if (!m_Playing || m_Paused || clip == null)
            {
                return;
            }
            m_Time += dt * Mathf.Abs(pitch);
            if (m_Time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    m_Time %= clip.length;
                }
                else
                {
                    m_Playing = false;
                    m_Time = 0f;
                }
            }
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
