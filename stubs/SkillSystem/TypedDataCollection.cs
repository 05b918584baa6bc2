// Stand-in for the SkillSystem library: data a skill instance's triggers share, one value per type.
using System;
using System.Collections.Generic;

namespace SkillSystem
{
    public sealed class TypedDataCollection
    {
        private Dictionary<Type, object> m_Datas = new Dictionary<Type, object>();

        /// <summary>Replaces the value of the same type, if any.</summary>
        public void AddData<T>(T data)
        {
            m_Datas[typeof(T)] = data;
        }

        public T GetData<T>()
        {
            object data;
            return m_Datas.TryGetValue(typeof(T), out data) ? (T)data : default(T);
        }

        public void Clear()
        {
            m_Datas.Clear();
        }
    }
}
