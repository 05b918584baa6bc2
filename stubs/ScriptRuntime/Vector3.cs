// Stand-in for the ScriptRuntime library: a 3D vector.
namespace ScriptRuntime
{
    public struct Vector3
    {
        public static readonly Vector3 Zero = new Vector3(0, 0, 0);

        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public float LengthSquared()
        {
            return X * X + Y * Y + Z * Z;
        }
    }
}
