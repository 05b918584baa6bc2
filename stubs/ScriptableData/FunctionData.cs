// Stand-in for the ScriptableData library: a call followed by a `{ ... }` block of statements.
using System.Collections.Generic;

namespace ScriptableData
{
    public class FunctionData : ISyntaxComponent
    {
        private CallData m_Call;
        private List<ISyntaxComponent> m_Statements = new List<ISyntaxComponent>();

        public FunctionData(CallData call)
        {
            m_Call = call;
        }

        public CallData Call
        {
            get { return m_Call; }
        }

        public List<ISyntaxComponent> Statements
        {
            get { return m_Statements; }
        }

        public string GetId()
        {
            return m_Call == null ? string.Empty : m_Call.GetId();
        }
    }
}
