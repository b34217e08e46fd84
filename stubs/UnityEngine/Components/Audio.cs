// Stand-in for Unity's AudioSource, AudioClip and AudioListener: they keep volumes; nothing is heard.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
        static float _volume = 1f;
        public static float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1f;

        public AudioClip clip { get; set; }
        public float volume { get { return _volume; } set { _volume = Mathf.Clamp01(value); } }
        public bool loop { get; set; }

        /// <summary>
        /// Does nothing; Unity plays the clip.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
    }
}
