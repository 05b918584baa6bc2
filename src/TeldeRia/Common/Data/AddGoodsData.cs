/*
 * Protobuf message describing one goods item added for a role: ids, site and bag index, counts,
 * forge, quality and property values, several time ranges, nested attribute records and hole
 * states. Each field's ProtoMember tag, not its name or declaration order, identifies it on the
 * wire. Tags must therefore stay unique, and renumbering one breaks reading payloads written with
 * the old number.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class AddGoodsData
    {
        [ProtoMember(1)]
        public long id;
        [ProtoMember(2)]
        public int roleID;
        [ProtoMember(3)]
        public int site;
        [ProtoMember(4)]
        public int goodsID;
        [ProtoMember(5)]
        public int forgeLevel;
        [ProtoMember(6)]
        public long newEndTime;
        [ProtoMember(7)]
        public int quality;
        /// <summary>
        /// Props and jewellist travel as plain strings; nothing in this class parses or checks
        /// their inner format.
        /// </summary>
        [ProtoMember(8)]
        public string Props;
        [ProtoMember(9)]
        public int goodsNum;
        [ProtoMember(10)]
        public int binding;
        [ProtoMember(11)]
        public string jewellist;
        [ProtoMember(12)]
        public int addPropIndex;
        [ProtoMember(13)]
        public int bornIndex;
        [ProtoMember(14)]
        public int lucky;
        [ProtoMember(15)]
        public int strong;
        [ProtoMember(16)]
        public int ExcellenceProperty;
        [ProtoMember(17)]
        public int nAppendPropLev;
        [ProtoMember(18)]
        public int ChangeLifeLevForEquip;
        [ProtoMember(19)]
        public int bagIndex;
        /// <summary>
        /// An empty list writes nothing on the wire, so a reader may get null here rather than an
        /// empty list; the same holds for ForgeProps and HoleStates.
        /// </summary>
        [ProtoMember(20)]
        public List<int> washProps;
        /// <summary>
        /// Nested messages such as MapAttribute, EpicPro, newBaseProperty and petEggInfo are left
        /// out of the payload when null, and then arrive as null.
        /// </summary>
        [ProtoMember(21)]
        public TreasureMapAttribute MapAttribute;
        [ProtoMember(22)]
        public Property EpicPro;
        [ProtoMember(23)]
        public int integrals;
        [ProtoMember(24)]
        public BaseProAgile newBaseProperty;
        [ProtoMember(25)]
        public long actualNum;
        [ProtoMember(26)]
        public long cdStart;
        [ProtoMember(27)]
        public long cdLeft;
        [ProtoMember(28)]
        public List<int> ForgeProps;
        [ProtoMember(29)]
        public long gainTime;
        [ProtoMember(30)]
        public long dressBeginTime;
        [ProtoMember(31)]
        public long dressEndTime;
        [ProtoMember(32)]
        public long dressLeftTime;
        [ProtoMember(33)]
        public string beglongLeaderName;
        [ProtoMember(34)]
        public int beglongLeaderRoleId;
        [ProtoMember(35)]
        public List<HoleState> HoleStates;
        [ProtoMember(36)]
        public long availableTime;
        [ProtoMember(37)]
        public FetationPetProbData petEggInfo;
        [ProtoMember(38)]
        public int ShanHeTuVal;
        /// <summary>
        /// The jail_ fields form one group spread over tags 39–43 and 46; jail_goods_dbid is a
        /// long, like id.
        /// </summary>
        [ProtoMember(39)]
        public int jail_role_id;
        [ProtoMember(40)]
        public int jail_goods_id;
        [ProtoMember(41)]
        public long jail_end_time;
        [ProtoMember(42)]
        public string jail_role_name;
        [ProtoMember(43)]
        public string jail_param;
        [ProtoMember(44)]
        public int FabaoIndex;
        [ProtoMember(45)]
        public Property FabaoProperty;
        [ProtoMember(46)]
        public long jail_goods_dbid;
        [ProtoMember(47)]
        public int newHint;
        /// <summary>
        /// oldSite at tag 48 is a second site value next to site at tag 3.
        /// </summary>
        [ProtoMember(48)]
        public int oldSite;
    }
}
