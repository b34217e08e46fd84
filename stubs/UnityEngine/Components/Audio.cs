// Stand-in for Unity's AudioSource, AudioClip and AudioListener: they keep volumes and play state on the game clock; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioListener : Behaviour
    {
        static float _volume = 1f;
        public static float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1f, _start, _pausedAt;
        bool _playing, _paused;

        public AudioClip clip { get; set; }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;

        float Elapsed { get { return _paused ? _pausedAt : _playing ? Time.time - _start : 0f; } }
        float Length { get { return clip != null ? clip.length : 0f; } }

        public bool isPlaying
        {
            get
            {
                if (!_playing || _paused || clip == null) return false;
                return loop || (Length > 0f && Elapsed < Length);
            }
        }

        public float time
        {
            get { return Length > 0f && (isPlaying || _paused) ? Elapsed % Length : 0f; }
            set { if (_paused) _pausedAt = value; else _start = Time.time - value; }
        }

        public void Play() { _playing = true; _paused = false; _start = Time.time; }
        public void Stop() { _playing = false; _paused = false; }
        public void Pause() { if (_playing && !_paused) { _pausedAt = Elapsed; _paused = true; } }
        public void UnPause() { if (_paused) { _paused = false; _start = Time.time - _pausedAt; } }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
