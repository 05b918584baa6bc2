// Stand-in for the ScriptableData library: turns a script call such as `vector3(1, 2, 3)` into a value.
using System.Globalization;
using UnityEngine;

namespace ScriptableData
{
    public static class ScriptableDataUtility
    {
        public static Vector3 CalcVector3(CallData call)
        {
            if (call == null || call.GetParamNum() < 3)
                return Vector3.zero;
            return new Vector3(Float(call, 0), Float(call, 1), Float(call, 2));
        }

        private static float Float(CallData call, int index)
        {
            return float.Parse(call.GetParamId(index), CultureInfo.InvariantCulture);
        }
    }
}
