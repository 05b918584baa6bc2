/*
 * Class attribute that gives a track group its display label and the track genres it accepts, as
 * DirectorGroup and MultiActorTrackGroup use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
	[AttributeUsage(AttributeTargets.Class)]
	public class TrackGroupAttribute : Attribute
	{
		List<TimelineTrackGenre> trackGenres = new List<TimelineTrackGenre>();
		string label;

		public string Label
		{
			get{ return label;}
		}
		public TimelineTrackGenre[] AllowedTrackGenres
		{
			// ToArray returns a fresh copy each call, so callers cannot change the stored genres.
			get{ return trackGenres.ToArray();}
		}
		public TrackGroupAttribute(string label, params TimelineTrackGenre[] TrackGenres)
		{
			this.label = label;
			trackGenres.AddRange(TrackGenres);
		}
	}
}
