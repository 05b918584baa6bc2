/*
 * Protobuf messages for gem inlay data sent to the client: JewelAttri lists the base gem
 * attributes bound to one equipment ID plus the active combination, and JewelDataToClient wraps it
 * with a mode code.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 外部对象交互数据
    /// 镶嵌物基本信息
    /// </summary>
    [ProtoContract]
    public class JewelAttri
    {
        [ProtoMember(1)]
        public long gdbid;//绑定的装备唯一ID
        [ProtoMember(2)]
        public List<BaseJewelAttr> BaseJewelAttDic = new List<BaseJewelAttr>();//基本宝石属性数据
        [ProtoMember(3)]
        public int GemConId;//宝石激活的组合ID
    }
    /// <summary>
    /// 用于外部交互进行传输数据镶嵌信息发送到客户端
    /// </summary>
    [ProtoContract]
    public class JewelDataToClient
    {
        /// <summary>
        /// The codes match modeType in HolesDataToClient: -1 is background synthesis and 1 is
        /// inlay.
        /// </summary>
        [ProtoMember(1)]
        public int Type = -1;//-1后台合成1镶嵌，同步客户端的消息
        [ProtoMember(2)]
        public JewelAttri JewelAttri = new JewelAttri();////镶嵌信息发送到客户端的基本数据
    }
}
