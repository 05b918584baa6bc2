// Stand-in for the Cinema Director runtime: a cutscene that starts and stops; its tracks and shots are not played.
using System;
using UnityEngine;

namespace CinemaDirector
{
    public enum TimelineTrackGenre { GlobalTrack, MultiActorTrack }

    public class TrackGroup : MonoBehaviour { }

    public class Cutscene : MonoBehaviour
    {
        bool playing;
        Action started;

        // Starts from the beginning; 'onStarted' is called on the cutscene's first frame.
        public void Play(Action onStarted)
        {
            playing = true;
            started = onStarted;
        }

        public void PlayMasterCG(Action onStarted) { Play(onStarted); }

        public void Stop()
        {
            playing = false;
            started = null;
        }

        void Update()
        {
            if (!playing || started == null) return;
            var cb = started;
            started = null;
            cb();
        }
    }
}
