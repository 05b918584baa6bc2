// Stand-in for the ScriptableData library: a call `name(param, ...)`; a parameter is a value or a nested call.
using System.Collections.Generic;

namespace ScriptableData
{
    public class CallData : ISyntaxComponent
    {
        private string m_Id;
        private List<ISyntaxComponent> m_Params = new List<ISyntaxComponent>();

        public CallData(string id)
        {
            m_Id = id;
        }

        internal List<ISyntaxComponent> Params
        {
            get { return m_Params; }
        }

        public string GetId()
        {
            return m_Id;
        }

        public int GetParamNum()
        {
            return m_Params.Count;
        }

        public ISyntaxComponent GetParam(int index)
        {
            return index >= 0 && index < m_Params.Count ? m_Params[index] : null;
        }

        /// <summary>The parameter's text (a nested call gives its name), or "" past the end.</summary>
        public string GetParamId(int index)
        {
            ISyntaxComponent param = GetParam(index);
            return param == null ? string.Empty : param.GetId();
        }
    }
}
