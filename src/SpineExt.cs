using Spine;
using Spine.Unity;

/// <summary>
/// Shortcuts for playing a SkeletonGraphic's animations on track 0.
/// </summary>
public static class SpineExt
{
    /// <summary>
    /// Plays the graphic's startingAnimation at the given speed.
    /// </summary>
    public static TrackEntry Play(this SkeletonGraphic graphic, bool loop = false, float timeScale = 1f)
    {
        graphic.timeScale = timeScale;
        return graphic.AnimationState.SetAnimation(0, graphic.startingAnimation, loop);
    }

    /// <summary>
    /// Plays the named animation; restart first drops what the graphic was playing and its listeners.
    /// </summary>
    public static TrackEntry Play(this SkeletonGraphic graphic, string animationName, bool isLoop = false, bool restart = false)
    {
        if (restart)
        {
            graphic.Initialize(true);
        }
        return graphic.AnimationState.SetAnimation(0, animationName, isLoop);
    }

    /// <summary>
    /// Back to the setup pose with nothing playing.
    /// </summary>
    public static void ResetSpine(this SkeletonGraphic graphic)
    {
        graphic.Initialize(true);
    }

    /// <summary>
    /// Stops every animation, leaving the pose where it is.
    /// </summary>
    public static void Stop(this SkeletonGraphic graphic)
    {
        graphic.AnimationState.ClearTracks();
    }

    public static void RewindPlay(this TrackEntry entry)
    {
        entry.TrackTime = 0f;
    }

    public static void JumpToTime(this TrackEntry entry, float time)
    {
        entry.TrackTime = time;
    }
}
