// Stand-in for the Spine runtime: the animation state, which plays animations by name on tracks and raises their Complete events.
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        internal bool loop;
        internal float lastTime;
        public float TrackTime { get; set; }
        public event AnimationState.TrackEntryDelegate Complete;

        internal void OnComplete() { if (Complete != null) Complete(this); }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        // With no skeleton data (no art here), every animation name is an animation this many seconds long.
        internal const float Duration = 1f;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return tracks[trackIndex] = new TrackEntry { loop = loop };
        }

        public void ClearTracks() { tracks.Clear(); }

        // Moves every track on; an animation that reaches its end (each loop, or once when not looping) raises Complete.
        public void Update(float delta)
        {
            foreach (var e in tracks.ToArray())
            {
                if (e == null) continue;
                e.TrackTime += delta;
                int before = (int)(e.lastTime / Duration), after = (int)(e.TrackTime / Duration);
                e.lastTime = e.TrackTime;
                for (int i = before; i < after && (e.loop || i == 0); i++)
                {
                    e.OnComplete();
                    if (Complete != null) Complete(e);
                }
            }
        }
    }
}
