/*
 * Protobuf-net record of one skill's ID, level, experience, state and a list of buffer IDs.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract()]
    public class RoleBangHuiSkillItemData
    {
        [ProtoMember(1)]
        public int SkillId;

        [ProtoMember(2)]
        public int SkillLevel;

        [ProtoMember(3)]
        public int Exp;

        //       技能状态
        //	SkillState_Locked  = -1(没解锁的)
        //	SkillState_Original = 0 (原始可升级的)
        //	SkillState_Active = 1(解锁的)

        [ProtoMember(4)]
        public int state;

        /// <summary>
        /// SkillBufferID has no initializer, so it is null until assigned; check it before use.
        /// </summary>
        [ProtoMember(5)]
        public List<int> SkillBufferID;
    }
}
