// Stand-in for the Unity engine's audio: nothing is heard, but clips have their length and
// sources their clip, volume and playing state.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float startTime;

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = true;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AudioListener : Component { }
}
