namespace TeldeRia.Util
{
    // A map position in the server's integer units.
    public struct NKPoint
    {
        public int X;
        public int Y;

        public NKPoint(int x, int y)
        {
            X = x;
            Y = y;
        }
    }
}
