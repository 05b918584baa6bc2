/*
 * Protobuf messages around goods records: AddGoodsDataDB pairs a role with an item to add,
 * UpdataGoodsData returns a role, result code and item after a database operation, and FocasGoods
 * carries an item's follow mark and the roles tied to it.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    ///外部对象间交互数据
    /// </summary>
    /// 用于角色创建单中保存角色id
    [ProtoContract]
    public class AddGoodsDataDB
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public GoodsData item;
    }
    /// <summary>
    /// 数据库操作后返回的数据
    /// </summary>
    [ProtoContract]
    public class UpdataGoodsData
    {
        [ProtoMember(1)]
        public int roleID;
        [ProtoMember(2)]
        public int ret;
        [ProtoMember(3)]
        public GoodsData item;

    }
    /// <summary>
    /// time:2012-12-15
    /// 物品标记信息
    /// </summary>
    [ProtoContract]
    public class FocasGoods
    {
        [ProtoMember(1)]
        public int Ret;
        [ProtoMember(2)]
        public long GoodsDbId;
        [ProtoMember(3)]
        public int IsFollow;
        [ProtoMember(4)]
        public int Type;//标记的类型
        /// <summary>
        /// FollowRoles has no initializer and is null until assigned.
        /// </summary>
        [ProtoMember(5)]
        public List<int> FollowRoles;//标记类型来对应使用的第2位种族，还是第3位性别
    }


}
