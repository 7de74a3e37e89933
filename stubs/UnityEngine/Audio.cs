// Stands in for Unity's engine: UnityEngine.AudioSource, AudioClip and AudioListener (nothing is heard; a played clip counts as playing for its length on the frame clock).
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioClip : Object
    {
        internal AudioClip() { }

        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int channels { get; internal set; } = 1;
        public int frequency { get; internal set; } = 44100;
    }

    public sealed class AudioSource : Behaviour
    {
        float mVolume = 1f, mPitch = 1f;
        [System.NonSerialized] bool mPlaying, mPaused;
        [System.NonSerialized] float mStartTime;

        public AudioClip clip { get; set; }
        public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
        public float pitch { get { return mPitch; } set { mPitch = Mathf.Clamp(value, -3f, 3f); } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float reverbZoneMix { get; set; } = 1f;
        public float spread { get; set; }
        public int priority { get; set; } = 128;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerPause { get; set; }
        /// <summary>
        /// Unity's time can be set and advances with pitch, while here it is read-only and counts
        /// raw seconds since Play.
        /// </summary>
        public float time { get { return mPlaying ? Time.time - mStartTime : 0f; } }

        public bool isPlaying
        {
            get
            {
                if (!mPlaying || mPaused || clip == null) return false;
                if (loop) return true;
                float speed = Mathf.Abs(mPitch);
                return speed > 0f && (Time.time - mStartTime) * speed < clip.length;
            }
        }

        public void Play() { mPlaying = clip != null; mPaused = false; mStartTime = Time.time; }
        /// <summary>
        /// The delay is ignored here, while Unity starts after that many samples at 44.1 kHz.
        /// </summary>
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); mStartTime += delay; }
        public void Stop() { mPlaying = false; mPaused = false; }
        /// <summary>
        /// Pausing keeps no position here, so time and isPlaying count on from Play and paused time
        /// is used up, unlike Unity.
        /// </summary>
        public void Pause() { mPaused = true; }
        public void UnPause() { mPaused = false; }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
