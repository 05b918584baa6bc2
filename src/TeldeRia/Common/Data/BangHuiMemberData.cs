/*
 * Protobuf record of one guild member: id, name, BHZhiwu, three BangGong counters, level,
 * change-life level, online state, occupation and LeaveTime.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BangHuiMemberData
    {
        /// <summary>
        /// BangHuiMemberUpdateData nests this whole record as its Member field.
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;
        [ProtoMember(2)]
        public string RoleName;
        [ProtoMember(3)]
        public int BHZhiwu;
        [ProtoMember(4)]
        public int WeekBangGong;
        [ProtoMember(5)]
        public int PersonBangGong;
        [ProtoMember(6)]
        public int BangGong;
        [ProtoMember(7)]
        public int Level;
        [ProtoMember(8)]
        public int BangHuiMemberChangeLifeLev;
        [ProtoMember(9)]
        public int OnlineState;
        [ProtoMember(10)]
        public int Occupation;
        [ProtoMember(11)]
        public long LeaveTime;
    }
}
