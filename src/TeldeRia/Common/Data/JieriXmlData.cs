/*
 * Protobuf wrapper carrying holiday XML documents as raw strings; XmlList starts null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{ 
    /// <summary>
    /// 节日相关数据结构
    /// </summary> 
    [ProtoContract]
    public class JieriXmlData
    {
        [ProtoMember(1)]
        public List<string> XmlList;//节日的XML数据
    }
}
