// Stand-in for the behaviac runtime: the wrappers through which a tree calls an agent's methods, arguments read by Load and evaluated on Run.
using System;
using System.Linq;

namespace behaviac
{
    public class CValue<T> { public T value; }

    public abstract class CMethodBase : IMethod
    {
        protected string _instance;
        readonly Delegate function;
        IInstanceMember[] args = new IInstanceMember[0];

        protected CMethodBase() { }
        protected CMethodBase(Delegate function) { this.function = function; }
        protected CMethodBase(CMethodBase rhs) { _instance = rhs._instance; function = rhs.function; }

        public virtual IMethod Clone() { return (IMethod)MemberwiseClone(); }
        public virtual void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
            var types = function.Method.GetParameters().Select(p => p.ParameterType).Where(t => t != typeof(Agent)).ToArray();
            var parse = typeof(AgentMeta).GetMethod("ParseProperty");
            // Each argument string goes through AgentMeta.ParseProperty, so only constants are
            // read here, unlike behaviac, which also resolves references to agent properties;
            // paramStrs[i] feeds the i-th parameter that is not the Agent.
            args = types.Select((t, i) => (IInstanceMember)parse.MakeGenericMethod(t).Invoke(null, new object[] { paramStrs[i] })).ToArray();
        }
        // Calls the function with the agent (unless static) and the arguments evaluated against it.
        public virtual void Run(Agent self)
        {
            var values = args.Select(a => a.GetValueObject(self));
            bool isStatic = function.Method.GetParameters().FirstOrDefault()?.ParameterType != typeof(Agent);
            function.DynamicInvoke((isStatic ? values : new object[] { self }.Concat(values)).ToArray());
        }
    }

    public class CAgentMethodVoidBase : CMethodBase
    {
        public CAgentMethodVoidBase() { }
        public CAgentMethodVoidBase(Delegate function) : base(function) { }
        public CAgentMethodVoidBase(CAgentMethodVoidBase rhs) : base(rhs) { }
    }

    public class CAgentMethodBase<T> : CMethodBase
    {
        protected CValue<T> _returnValue = new CValue<T>();
        public CAgentMethodBase() { }
        public CAgentMethodBase(CAgentMethodBase<T> rhs) : base(rhs) { }
    }

    public class CAgentStaticMethodVoid<P1> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(P1 p1);
        public CAgentStaticMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1, P2> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1, P2 p2);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1, P2, P3> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1, P2 p2, P3 p3);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1, P2, P3, P4> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1, P2 p2, P3 p3, P4 p4);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1, P2, P3, P4, P5> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1, P2, P3, P4, P5, P6> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1, P2, P3, P4, P5, P6, P7> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }

    public class CAgentMethodVoid<P1, P2, P3, P4, P5, P6, P7, P8> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent a, P1 p1, P2 p2, P3 p3, P4 p4, P5 p5, P6 p6, P7 p7, P8 p8);
        public CAgentMethodVoid(FunctionPointer f) : base(f) { }
    }
}
