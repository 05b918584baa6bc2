namespace UIFramework
{
    /// <summary>
    /// How a screen covers the ones below it. The two mod_ kinds get a backdrop from
    /// UIManager.decoAndCacheUI (half-transparent black, or fully transparent), and the half and
    /// normal kinds count towards hiding the main screen.
    /// </summary>
    public enum windowType
    {
        fullScreen,
        realFullScreen,
        mod_normal,
        mod_halfTspBak,
        mod_tspBak
    }
}
