/*
 * Protobuf record of a role's meridian progress: its database ID, current entry, and attribute and
 * body-technique levels.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 经脉
    /// </summary>
    /// 经脉数据
    [ProtoContract]
    public class JingMaiData
    {
        [ProtoMember(1)]
        public int DbID;//处理数据库时用到的ID，就是rid部分，其余部分为0
        [ProtoMember(2)]
        public int JingMaiID;//当前的entry
        [ProtoMember(3)]
        public int JingMaiLevel;//经脉属性等级
        [ProtoMember(4)]
        public int JingMaiBodyLevel;//经脉身法等级
    }
}
