/*
 * Protobuf-net contracts for PK state. PKData holds a NameColor, an int-to-int AttackBackDict and
 * four protect settings. ValuePkData pairs a roleId with a pkId.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class PKData
    {
        [ProtoMember(1)]
        public int NameColor;

        /// <summary>
        /// AttackBackDict starts empty rather than null. Protobuf-net sends a dictionary as
        /// repeated key/value pairs under tag 2.
        /// </summary>
        [ProtoMember(2)]
        public Dictionary<int, int> AttackBackDict = new Dictionary<int, int>();

        [ProtoMember(3)]
        public int TeamProtect;

        [ProtoMember(4)]
        public int FactionProtect;

        [ProtoMember(5)]
        public int GreenNameProtect;

        /// <summary>
        /// A new instance starts with LevelProtect at 29, while the other protect fields start at
        /// 0.
        /// </summary>
        [ProtoMember(6)]
        public int LevelProtect = 29;
    }
}

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ValuePkData
    {
        [ProtoMember(1)]
        /// <summary>
        /// 角色ID
        /// </summary>
        public int roleId;

        [ProtoMember(2)]
        public int pkId;
    }
}
