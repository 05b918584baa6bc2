/// <summary>
/// Settings for one bubble step: start delay, tween time, top and bottom bar target Y, and optional
/// text; Reset zeroes them all.
/// </summary>
public class NKMovieUIData
{
    public float showDelayTime;
    public float actionTime;
    public float upActionY;
    public float downActionY;
    public bool needShowWords;
    public string showWords;

    public void Reset()
    {
        showDelayTime = 0;
        actionTime = 0;
        upActionY = 0;
        downActionY = 0;
        needShowWords = false;
        showWords = null;
    }
}
