/*
 * A protobuf record with four fields on tags 1–4, a smaller set than BangHuiDetailData carries for
 * a guild.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>One guild of the guild list (BangHuiListData).</summary>
    [ProtoContract]
    public class BangHuiItemData
    {
        [ProtoMember(1)]
        public int BHID;
        [ProtoMember(2)]
        public string BHName;
        [ProtoMember(3)]
        public string BZRoleName;
        [ProtoMember(4)]
        public int TotalNum;
    }
}
