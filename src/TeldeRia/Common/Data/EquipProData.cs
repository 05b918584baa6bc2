/*
 * Protobuf contracts for equipment messages: refining attributes, replacing a refined attribute,
 * saving refined attributes, syncing base attributes, and swapping equipped gear or fabao.
 * ProAgile is the shared attribute record of ID, value, effect ID and passive skill ID.
 * EquipProAgile groups these per equipment and slot, and the refine, replace, DB and sync messages
 * wrap them with a role ID, a result code and an item DB ID. Each swap pairs a request holding two
 * DB IDs with a reply holding both resulting GoodsData.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    #region 保存装备洗练属性

    /// <summary>
    /// Tags run ID 1, vale 2, site 3, so the wire layout follows the tag numbers, not the field
    /// order, and those numbers must not be changed.
    /// </summary>
    [ProtoContract]
    public class EquipProAgile
    {
        [ProtoMember(1)]
        public int ID = 0; //装备ID
        [ProtoMember(3)]
        public int site = 0; //装备部位
        /// <summary>
        /// Starts as an empty list rather than null, so code can add attributes to it directly.
        /// </summary>
        [ProtoMember(2)]
        public List<ProAgile> vale = new List<ProAgile>();
        
    }
    /// <summary>
    /// 装备洗练
    /// </summary>
    [ProtoContract]
    public class ProAgile
    {
        [ProtoMember(1)]
        public int ID = 0; //属性ID
        [ProtoMember(2)]
        public int vale = 0;//属性值
        [ProtoMember(3)]
        public int effectID = 0;//特效ID
        [ProtoMember(4)]
        public int skillID = 0;//被动技能ID
    }

    /// <summary>
    /// Refine result for one item: ret is 0 on success, and pro carries the refined attributes
    /// grouped per equipment entry.
    /// </summary>
    [ProtoContract]
    public class EquipProAgileRenascence
    {

        [ProtoMember(1)]
        public int roleID = 0;//角色ID

        [ProtoMember(2)]
        public int ret = 0;//洗练结果  0是成功 
        [ProtoMember(3)]
        public long dbID = 0; //装备的dbID
        [ProtoMember(4)]
        public int integrals = 0;//装备的积分

        [ProtoMember(5)]
        public List<EquipProAgile> pro = new List<EquipProAgile>();//装备属性
    }

    [ProtoContract]
    public class EquipProAgileReplace
    {

        [ProtoMember(1)]
        public int roleID = 0;//角色ID

        [ProtoMember(2)]
        public int ret = 0;//替换洗练属性结果
        [ProtoMember(3)]
        public long dbID = 0; //装备的dbID
        /// <summary>
        /// Position of the attribute being replaced; the reply carries one EquipProAgile plus the
        /// item's base attributes.
        /// </summary>
        [ProtoMember(4)]
        public int indexs = 0 ;//属性替换的下标
        [ProtoMember(5)]
        public EquipProAgile pro = new EquipProAgile();//装备属性

        [ProtoMember(6)]
        public BaseProAgile basePro = new BaseProAgile();//装备基础属性
    }

    [ProtoContract]
    public class EquipProAgileReplaceDB
    {
        [ProtoMember(1)]
        public int roleID = 0;//角色ID

        /// <summary>
        /// This item ID is an int, while the other messages in this file hold DB IDs as long.
        /// </summary>
        [ProtoMember(2)]
        public int goodDBID = 0; //保存装备的dbID
        [ProtoMember(3)]
        public int integral = 0;//装备积分
        [ProtoMember(4)]
        public List<EquipProAgile> pro = new List<EquipProAgile>();//装备属性
    }

    /// <summary>
    /// Base attributes are stored in a dictionary keyed by int, which protobuf-net writes as
    /// repeated key/value entries.
    /// </summary>
    [ProtoContract]
    /// <summary>
    /// 基础属性
    /// </summary>
    public class BaseProAgile
    {
        [ProtoMember(1)]
        public long id = 0;//基础属性对应的ID，对应装备ID 
        [ProtoMember(2)]
        public Dictionary<int, ProAgile> baseProperty = new Dictionary<int, ProAgile>();//装备基础属性
    }

    /// <summary>
    /// Sync reply listing an item's base attributes as a flat ProAgile list instead of the
    /// dictionary used in BaseProAgile.
    /// </summary>
    [ProtoContract]
    /// <summary>
    /// 装备洗练同步
    /// </summary>
    public class EquipBaseInfoSync
    {
        [ProtoMember(1)]
        public int roleID = 0;//角色ID
        [ProtoMember(2)]
        public int ret = 0;//返回值
        [ProtoMember(3)]
        public long goodDBID = 0;//物品ID
        [ProtoMember(4)]
        public List<ProAgile> pro = new List<ProAgile>();//装备基础属性
    }

    #endregion

    ///<summary>
    ///装备属性,为策划专门制定
    ///</summary>
    [ProtoContract]
    public class EquipPropsDataProvisional
    {
        [ProtoMember(1)]
        public int RoleID = 0;

        [ProtoMember(2)]
        public int ret = 0;

        /// <summary>
        /// Defaults to null; if the sender leaves it unset, the receiver gets null and must check
        /// before use.
        /// </summary>
        [ProtoMember(3)]
        public EquipPropsData equipProps = null;
    }

    ///<summary>
    /// 装备替换消息
    ///</summary>
    [ProtoContract]
    public class ReplaceEquipData
    {
        /// <summary>
        /// Swap request naming the equipped item and its replacement by DB ID; the reply returns
        /// both items' GoodsData.
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

        [ProtoMember(2)]
        public long SourceEquipDbID;

        [ProtoMember(3)]
        public long ReplaceEquipDbID;
    }

    ///<summary>
    /// 装备替换IMG返回
    ///</summary>
    [ProtoContract]
    public class ReplaceEquipRetData
    {
        [ProtoMember(1)]
        public int Ret = 0;

        /// <summary>
        /// Both goods start as null and stay null unless the sender fills them.
        /// </summary>
        [ProtoMember(2)]
        public GoodsData SourceEquipGoods = null;

        [ProtoMember(3)]
        public GoodsData ReplaceEquipGoods = null;
    }


    ///<summary>
    /// 法宝替换消息
    ///</summary>
    [ProtoContract]
    public class ReplaceFaBaoData
    {
        /// <summary>
        /// Uses the same tag layout as the equipment swap, applied to fabao items.
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

        [ProtoMember(2)]
        public long SourceFaBaoDbID;

        [ProtoMember(3)]
        public long ReplaceFaBaoDbID;
    }

    ///<summary>
    /// 法宝替换IMG返回
    ///</summary>
    [ProtoContract]
    public class ReplaceFaBaoRetData
    {
        [ProtoMember(1)]
        public int Ret;

        [ProtoMember(2)]
        public GoodsData SourceFaBaoGoods;

        [ProtoMember(3)]
        public GoodsData ReplaceFaBaoGoods;
    }
}
