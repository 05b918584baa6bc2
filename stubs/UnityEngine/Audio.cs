// Stand-in for the Unity engine: audio sources keep what they play and for how long; no sound is made and no microphone is there.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
        public bool GetData(float[] data, int offsetSamples) { System.Array.Clear(data, 0, data.Length); return true; }  // silence
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float start;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public AudioRolloffMode rolloffMode { get; set; }
        public float maxDistance { get; set; } = 500f;
        public float minDistance { get; set; } = 1f;
        public float spatialBlend { get; set; }
        // Playing from its start until the clip's length has passed (or until stopped, when it loops).
        public bool isPlaying { get { return playing && clip != null && Time.time >= start && (loop || (Time.time - start) * Mathf.Abs(pitch) < clip.length); } }

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { playing = true; start = Time.time + delay; }
        public void PlayOneShot(AudioClip clip) { }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
    }

    public static class Microphone
    {
        public static string[] devices { get { return new string[0]; } }
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) { return null; }
        public static void End(string deviceName) { }
        public static int GetPosition(string deviceName) { return 0; }
    }
}
