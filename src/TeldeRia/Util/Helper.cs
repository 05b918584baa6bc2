namespace TeldeRia.Util
{
    public static class Helper
    {
        // Config loaders yield a frame after this many nodes.
        public const int LoadConfgRunCount = 100;

        public static readonly System.Random Random = new System.Random();
    }
}
