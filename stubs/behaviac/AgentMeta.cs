// Stand-in for the behaviac runtime: the table of agent descriptions (methods and properties a tree may call), filled by the game's generated loader.
using System;
using System.Collections.Generic;
using System.Linq;

namespace behaviac
{
    public abstract class BehaviorLoader
    {
        public abstract bool Load();
        public abstract bool UnLoad();
    }

    public interface IInstanceMember { object GetValueObject(Agent self); }
    public interface IMethod
    {
        IMethod Clone();
        void Load(string instance, string[] paramStrs);
        void Run(Agent self);
    }
    public interface IProperty { string Name { get; } }

    public class AgentMeta
    {
        public static uint TotalSignature;
        public static Dictionary<uint, AgentMeta> _AgentMetas_ = new Dictionary<uint, AgentMeta>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly uint signature;
        readonly Dictionary<uint, IMethod> methods = new Dictionary<uint, IMethod>();
        readonly Dictionary<uint, IProperty> properties = new Dictionary<uint, IProperty>();

        public AgentMeta(uint signature) { this.signature = signature; }

        /// <summary>
        /// Methods and properties are only stored here; nothing looks them up, as no tree is
        /// interpreted.
        /// </summary>
        public void RegisterMethod(uint methodId, IMethod method) { methods[methodId] = method; }
        public void RegisterMemberProperty(uint propId, IProperty property) { properties[propId] = property; }

        public static void Register<T>(string typeName) { types[typeName] = typeof(T); }
        public static void UnRegister<T>(string typeName) { types.Remove(typeName); }

        // A tree argument: the stand-in reads only constants ("[const] type value"), taking the last word as the value.
        public static IInstanceMember ParseProperty<T>(string valueStr) { return new CInstanceConst(Convert<T>(valueStr.Split(' ').Last())); }

        static object Convert<T>(string s)
        {
            var t = typeof(T);
            try { return t == typeof(object) || t == typeof(string) ? s : t.IsEnum ? Enum.Parse(t, s) : System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture); }
            catch (Exception) { return null; }
        }

        class CInstanceConst : IInstanceMember
        {
            readonly object value;
            internal CInstanceConst(object value) { this.value = value; }
            public object GetValueObject(Agent self) { return value; }
        }

        // The runtime finds the game's generated loader by name and runs it, as behaviac does on start.
        internal static void LoadGenerated()
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("behaviac.BehaviorLoaderImplement")).FirstOrDefault(t => t != null);
            if (type != null) ((BehaviorLoader)Activator.CreateInstance(type)).Load();
        }
    }

    public static class ComparerRegister
    {
        static readonly Dictionary<Type, object> comparers = new Dictionary<Type, object>();
        /// <summary>
        /// The comparer is only stored; nothing here ever compares with it.
        /// </summary>
        public static void RegisterType<T, TCompare>() where TCompare : new() { comparers[typeof(T)] = new TCompare(); }
    }

    public class CMemberProperty<T> : IProperty
    {
        public delegate void SetFunctionPointer(Agent a, T v);
        public delegate T GetFunctionPointer(Agent a);
        readonly SetFunctionPointer setter;
        readonly GetFunctionPointer getter;

        /// <summary>
        /// The getter and setter are kept but never called here, unlike behaviac, where trees read
        /// and write the property through them.
        /// </summary>
        public CMemberProperty(string propertyName, SetFunctionPointer setter, GetFunctionPointer getter) { Name = propertyName; this.setter = setter; this.getter = getter; }
        public string Name { get; private set; }
    }
}
