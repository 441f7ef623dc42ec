// Stand-in for Unity's AudioClip and AudioSource: nothing is heard; a source keeps what it plays and for how long.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }

        public int samples { get; private set; }
        public int frequency { get; private set; }

        // Seconds.
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip { samples = lengthSamples, frequency = frequency };
            clip.name = name;
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private bool m_Loop;
        private bool playing;
        private double playStart;

        // Stand-in only: each PlayOneShot's clip with the unscaled time it started.
        public readonly List<(AudioClip clip, float time)> oneShots = new List<(AudioClip clip, float time)>();

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        // From Play until Stop, or until the clip's length has passed (unscaled time) when it does not loop.
        public bool isPlaying
        {
            get { return playing && m_Clip != null && (m_Loop || Time.unscaledTimeExact - playStart < m_Clip.length); }
        }

        public void Play()
        {
            playing = m_Clip != null;
            playStart = Time.unscaledTimeExact;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            oneShots.Add((clip, Time.unscaledTime));
        }
    }
}
