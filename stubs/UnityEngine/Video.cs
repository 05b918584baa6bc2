// Stand-in for the Unity engine: a video player that keeps time over its clip's length and reports the clip's end; no picture or sound.
namespace UnityEngine.Video
{
    public enum VideoAudioOutputMode { None, AudioSource, Direct }

    public sealed class VideoClip : Object
    {
        public double length { get; set; }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;
        int run;  // counts plays, so a paused or restarted play reports no end

        public VideoClip clip { get; set; } = new VideoClip();  // blank placeholder art: a clip of no length
        public Camera targetCamera { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        public bool isLooping { get; set; }
        public bool playOnAwake { get; set; } = true;

        public void Play() { WaitForEnd(++run); }
        public void Pause() { run++; }
        // Once the clip's length has passed, in a later frame, loopPointReached is raised (again each time round when looping).
        void WaitForEnd(int r)
        {
            float end = Time.time + (float)(clip != null ? clip.length : 0d);
            new AsyncOperation { ready = () => Time.time >= end || run != r, finish = () => { if (run != r) return; loopPointReached?.Invoke(this); if (isLooping) WaitForEnd(r); } };
        }
        public bool IsAudioTrackEnabled(ushort trackIndex) { return true; }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
    }
}
