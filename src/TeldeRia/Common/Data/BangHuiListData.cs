/*
 * A protobuf list of guild entries plus a separately sent total count, which nothing here ties to
 * the list's length.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class BangHuiListData
    {
        [ProtoMember(1)]
        public int TotalBangHuiItemNum;
        [ProtoMember(2)]
        public List<BangHuiItemData> BangHuiItemDataList;
    }
}
