// Stand-in for the Unity engine: the Android Java bridge. This is a desktop player whose Java side does nothing: calls do nothing, an object answer is such a blank Java object, a string answer is empty, others the type's default.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(); }

        static T Answer<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)"";
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
