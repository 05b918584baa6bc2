/*
 * Describes one goods item as a protobuf message with fifty-one tagged fields, among them nested
 * property objects, jewel attributes, hole states and integer lists. The numbers in the
 * ProtoMember attributes are the wire tags. They must stay unique and unchanged for sender and
 * receiver to read each other, while renaming a field does no harm. Clone gives a deep copy by
 * writing the object out and reading it back.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class GoodsData
    {
        [ProtoMember(1)]
        public int GoodsID;
        [ProtoMember(2)]
        public string Props;
        [ProtoMember(3)]
        public long Id;
        [ProtoMember(4)]
        public BaseProAgile newBaseProperty;
        [ProtoMember(5)]
        public int Strong;
        [ProtoMember(6)]
        public Property EpicPro;
        [ProtoMember(7)]
        public int AppendPropLev;
        [ProtoMember(8)]
        public int GCount;
        [ProtoMember(9)]
        public int Quality;
        [ProtoMember(10)]
        public long jail_end_time;
        [ProtoMember(11)]
        public int Forge_level;
        [ProtoMember(12)]
        public int Using;
        [ProtoMember(13)]
        public List<HoleState> HoleStates;
        [ProtoMember(14)]
        public JewelAttri GemCombinationEff;
        [ProtoMember(15)]
        public int BagIndex;
        [ProtoMember(16)]
        public int jail_goods_id;
        [ProtoMember(17)]
        public int Site;
        [ProtoMember(18)]
        public JewelAttri JewelAttri;
        /// <summary>
        /// ForgeProps and WashProps are int lists with no initializer, so a message that leaves
        /// them out, or sends them empty, leaves them null.
        /// </summary>
        [ProtoMember(19)]
        public List<int> ForgeProps;
        [ProtoMember(20)]
        public int Binding;
        [ProtoMember(21)]
        public int integrals;
        [ProtoMember(22)]
        public int FabaoIndex;
        [ProtoMember(23)]
        public Property FabaoProperty;
        [ProtoMember(24)]
        public long Starttime;
        [ProtoMember(25)]
        public long Endtime;
        [ProtoMember(26)]
        public string Jewellist;
        [ProtoMember(27)]
        public int AddPropIndex;
        [ProtoMember(28)]
        public int BornIndex;
        [ProtoMember(29)]
        public int Lucky;
        [ProtoMember(30)]
        public int ExcellenceInfo;
        [ProtoMember(31)]
        public int ChangeLifeLevForEquip;
        [ProtoMember(32)]
        public List<int> WashProps;
        [ProtoMember(33)]
        public TreasureMapAttribute MapAttribute;
        [ProtoMember(34)]
        public long actualNum;
        [ProtoMember(35)]
        public long cdStart;
        [ProtoMember(36)]
        public long cdLeft;
        [ProtoMember(37)]
        public long gainTime;
        [ProtoMember(38)]
        public long dressBeginTime;
        [ProtoMember(39)]
        public long dressEndTime;
        [ProtoMember(40)]
        public long dressLeftTime;
        [ProtoMember(41)]
        public string beglongLeaderName;
        [ProtoMember(42)]
        public int beglongLeaderRoleId;
        [ProtoMember(43)]
        public long availableTime;
        [ProtoMember(44)]
        public FetationPetProbData petEggInfo;
        [ProtoMember(45)]
        public int ShanHeTuVal;
        [ProtoMember(46)]
        public int jail_role_id;
        [ProtoMember(47)]
        public string jail_role_name;
        [ProtoMember(48)]
        public string jail_param;
        [ProtoMember(49)]
        public long jail_goods_dbid;
        [ProtoMember(50)]
        public long SaleMoney1;
        [ProtoMember(51)]
        public int follownum;

        /// <summary>
        /// Returns an independent copy. protobuf-net serializes this object and deserializes it
        /// again, so nested objects and lists become new instances, and editing the copy leaves the
        /// source untouched. Only ProtoMember fields survive the trip, so an untagged field would
        /// come back at its default. Empty lists are not written, so an empty HoleStates,
        /// ForgeProps or WashProps on the source comes back as null on the copy.
        /// </summary>
        public GoodsData Clone()
        {
            return Serializer.DeepClone(this);
        }
    }
}
