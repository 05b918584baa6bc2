using UnityEngine;

namespace CinemaDirector
{
    /// <summary>
    /// A TrackGroup used to have further say in how a cutscene is managed.
	/// Note: It is Sealed
    /// </summary>
    [TrackGroup("Director Group", TimelineTrackGenre.GlobalTrack)]
    public sealed class DirectorGroup : TrackGroup
    {
    }
}
