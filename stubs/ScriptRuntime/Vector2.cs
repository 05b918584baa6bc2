// Stand-in for the ScriptRuntime library: a 2D vector.
namespace ScriptRuntime
{
    public struct Vector2
    {
        public float X;
        public float Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }
    }
}
