// Stand-in for the Unity engine: a data asset made in code.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        // Awake and OnEnable run as the instance is made, as Unity does.
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Invoke(so, "Awake");
            Messages.Invoke(so, "OnEnable");
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }
}
