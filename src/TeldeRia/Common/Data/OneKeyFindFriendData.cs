/*
 * Protobuf-net message with one entry's m_nRoleID, name, m_nLevel, m_nChangeLifeLev and
 * m_nOccupation.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    ///  一键添加好友数据
    /// </summary>
    [ProtoContract]
    public class OneKeyFindFriendData
    {
        [ProtoMember(1)]
        public int m_nRoleID;

        /// <summary>
        /// Despite its m_n prefix this field is a string. It defaults to empty rather than null.
        /// </summary>
        [ProtoMember(2)]
        public string m_nRoleName = string.Empty;

        [ProtoMember(3)]
        public int m_nLevel;

        [ProtoMember(4)]
        public int m_nChangeLifeLev;

        [ProtoMember(5)]
        public int m_nOccupation; 
    }
}
