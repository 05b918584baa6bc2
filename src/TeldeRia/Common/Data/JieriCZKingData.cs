using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    ///  节日充值王 数据结构
    /// </summary>
    /// 节日充值王 数据结构
    [ProtoContract]
    public class JieriCZKingData
    {
        [ProtoMember(1)]
        public int  YuanBao;//充值元宝 
        /// <summary>
        /// Today's and yesterday's rankings share one row type; either list is null when sent
        /// empty.
        /// </summary>
        [ProtoMember(2)]
        public List<InputKingPaiHangData> ListPaiHang;//排行结构
        [ProtoMember(3)]//状态 需要使用状态的地方
        public int State;//状态 
        [ProtoMember(4)]
        public List<InputKingPaiHangData> ListPaiHangYestoday;//节日昨天排行结构
    }
}
