using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    /// <summary>
    /// A TrackGroup with built in multiple actor support.
    /// </summary>
    [TrackGroup("MultiActor Track Group", TimelineTrackGenre.MultiActorTrack)]
    public class MultiActorTrackGroup : TrackGroup
    {
		//the actors
        [SerializeField] private List<Transform> actors = new List<Transform>();		// 此组的角色

		public List<Transform> Actors
		{
			get{ return actors;}
			// The setter replaces the serialized list itself; a null assigned here is stored as
			// is.
			set{ actors = value;}
		}
    }
}
