using System;
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 玩家技能信息与客户端通讯数据格式
    /// </summary>
    [ProtoContract]
    public class SkillData
    {
        /// <summary>
        /// 技能的ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 DbID;

        /// <summary>
        /// 技能的ID
        /// </summary>
        [ProtoMember(2)]
        public Int32 SkillID;

        /// <summary>
        /// 技能等级
        /// </summary>
        [ProtoMember(3)]
        public Int32 SkillLevel;

        /// <summary>
        /// 技能使用次数
        /// </summary>
        [ProtoMember(4)]
        public Int32 UsedNum;

        /// <summary>
        /// 技能类别
        /// </summary>
        [ProtoMember(5)]
        public Int32 SkillType;

        /// <summary>
        /// 技能临时等级
        /// </summary>
        [ProtoMember(6)]
        public Int32 SkillTempLevel;
    }

    /// <summary>
    /// Equipped-skill state for the role. PageData is created by its field initializer.
    /// protobuf-net runs the parameterless constructor before reading, so a message with no page
    /// entries still yields an empty dictionary, never null. Each page key maps to a single
    /// SkillEquipPageDataData. The ProtoMember numbers are the wire contract shared with the
    /// server. Renumbering or reusing one makes the two sides misread each other's fields.
    /// </summary>
    [ProtoContract]
    public class SkillEquipData
    {
        /// <summary>
        /// 当前设置的技能页码，从0开始，一页有12个，最多2页，总共24个技能
        /// </summary>
        [ProtoMember(1)]
        public Int32 SkillPage;

        /// <summary>
        /// 当前解锁的页码，从0开始
        /// </summary>
        [ProtoMember(2)]
        public Int32 PageUnlock;

        /// <summary>
        /// 技能装备 key:技能页,value:技能页数据
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<Int32, SkillEquipPageDataData> PageData = new Dictionary<Int32, SkillEquipPageDataData>();
    }

    /// <summary>
    /// 角色技能正式装备数据
    /// </summary>
    [ProtoContract]
    public class SkillEquipPageDataData
    {
        /// <summary>
        /// 技能座位，第一页的技能格子用0~11表示
        /// </summary>
        [ProtoMember(1)]
        public Int32 Seat;

        /// <summary>
        /// 技能ID
        /// </summary>
        [ProtoMember(2)]
        public Int32 SkillId = 0;

        /// <summary>
        /// 位置是否解锁
        /// </summary>
        [ProtoMember(3)]
        public Int32 SearUnlock;
    }

    /// <summary>
    /// 角色技能装备客户端与服务端通信协议
    /// </summary>
    [ProtoContract]
    public class SkillEquipClientData
    {
        /// <summary>
        /// protobuf-net writes an int of 0 as nothing, and the receiver reads an absent field as 0.
        /// A zero RoleID and a missing one therefore look the same after deserialization.
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;    //玩家的ID

        /// <summary>
        /// Page travels as its own field, separate from SkillEquip.SkillPage, and this type does
        /// not keep the two in step.
        /// </summary>
        [ProtoMember(2)]
        public Int32 Page;

        /// <summary>
        /// 技能数据
        /// </summary>
        [ProtoMember(3)]
        public SkillEquipData SkillEquip = new SkillEquipData();
    }

    /// <summary>
    /// 请求更换技能信息
    /// </summary>
    [ProtoContract]
    public class RequestReplaceSkillInfo
    {
        /// <summary>
        /// 位置
        /// </summary>
        [ProtoMember(1)]
        public Int32 Seat;

        /// <summary>
        /// 技能id
        /// </summary>
        [ProtoMember(2)]
        public Int32 SkillId;
    }

    /// <summary>
    /// 客户端向服务器请求更换技能
    /// </summary>
    [ProtoContract]
    public class RequestReplaceSkillEquip
    {
        /// <summary>
        /// 角色id
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;

        /// <summary>
        /// 技能页
        /// </summary>
        [ProtoMember(2)]
        public Int32 SkillPage;

        /// <summary>
        /// 要替换的技能key：位置id，value：id
        /// </summary>
        [ProtoMember(3)]
        public Dictionary<Int32, RequestReplaceSkillInfo> RequestReplaceSkillDict = new Dictionary<Int32, RequestReplaceSkillInfo>();
    }

    /// <summary>
    /// 返回客户端替换技能数据
    /// </summary>
    [ProtoContract]
    public class ReplaceSkillEquipToClient
    {
        /// <summary>
        /// 返回代码
        /// </summary>
        [ProtoMember(1)]
        public Int32 Ret;

        /// <summary>
        /// 替换成功的技能数据
        /// </summary>
        [ProtoMember(2)]
        public SkillEquipData skillEquipData = new SkillEquipData();
    }

    /// <summary>
    /// 打开藏经页请求数据
    /// </summary>
    [ProtoContract]
    public class OpenSealedBookData
    {
        /// <summary>
        /// 服务器返回信息
        /// </summary>
        [ProtoMember(1)]
        public Int32 Ret;

        /// <summary>
        /// 藏经书的道具ID
        /// </summary>
        [ProtoMember(2)]
        public Int32 BookGoodID;

        /// <summary>
        /// 获得的道具ID
        /// </summary>
        [ProtoMember(3)]
        public List<Int32> GoodsIDs;
    }


    /// <summary>
    /// 修改背包中的道具使用个数
    /// </summary>
    [ProtoContract]
    public class GoodsPackIndData
    {
        /// <summary>
        /// 玩家的角色ID
        /// </summary>
        [ProtoMember(1)]
        public Int64 DbId;

        /// <summary>
        /// 道具新的背包位置
        /// </summary>
        [ProtoMember(2)]
        public Int32 NewIndex;

        /// <summary>
        /// 道具的新数量
        /// </summary>
        [ProtoMember(3)]
        public Int32 NewGcount;
    }

    /// <summary>
    /// 藏经阁整理请求数据
    /// </summary>
    [ProtoContract]
    public class BookCaseOpearData
    {
        /// <summary>
        /// 玩家的角色ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;

        /// <summary>
        /// 操作类型,0表示整理，1表示一键合成
        /// </summary>
        [ProtoMember(2)]
        public Int32 OpearType;
    }

    /// <summary>
    /// 响应藏经阁整理请求数据
    /// </summary>
    [ProtoContract]
    public class RespBookCaseOpearData
    {
        /// <summary>
        /// 整理成功
        /// </summary>
        [ProtoMember(1)]
        public Int32 Ret;

        /// <summary>
        /// 操作类型,0表示整理，1表示一键合成
        /// </summary>
        [ProtoMember(2)]
        public Int32 OpearType;

        /// <summary>
        /// 更新物品的个数
        /// </summary>
        [ProtoMember(3)]
        public List<GoodsPackCountData> UpdateGoodsCount;

        /// <summary>
        /// 背包的背包的位置
        /// </summary>
        [ProtoMember(4)]
        public List<GoodsData> GoodsPackIndList;

        /// <summary>
        /// 需要移除的物品
        /// </summary>
        [ProtoMember(5)]
        public List<Int64> RemoveGoodsList;
    }

    /// <summary>
    /// 藏经阁操作数据
    /// </summary>
    [ProtoContract]
    public class BookCaseSingOpearData
    {
        /// <summary>
        /// 玩家的角色ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;

        /// <summary>
        /// 操作类型
        /// </summary>
        [ProtoMember(2)]
        public Int32 OpearType;

        /// <summary>
        /// 物品的背包ID
        /// </summary>
        [ProtoMember(3)]
        public Int64 dbId;
    }

    /// <summary>
    /// 响应藏经阁操作数据
    /// </summary>
    [ProtoContract]
    public class RespBookCaseSingOpearData
    {
        /// <summary>
        /// 整理成功
        /// </summary>
        [ProtoMember(1)]
        public Int32 Ret;

        /// <summary>
        /// 操作类型
        /// </summary>
        [ProtoMember(2)]
        public Int32 OpearType;

        /// <summary>
        /// 操作成功后需要移除的物品
        /// </summary>
        [ProtoMember(3)]
        public Int64 RemoveID;

        /// <summary>
        /// 更新物品的个数
        /// </summary>
        [ProtoMember(4)]
        public GoodsPackCountData UpdateCount;

        /// <summary>
        /// UpdateGoods has no initializer, so it stays null whenever the sender leaves it out.
        /// UpdateCount behaves the same way. So do the list fields of RespBookCaseOpearData and
        /// OpenSealedBookData.GoodsIDs: protobuf-net writes nothing for an empty list, so they
        /// arrive as null rather than empty when they carry no entries.
        /// </summary>
        [ProtoMember(5)]
        public GoodsData UpdateGoods;
    }

    /// <summary>
    /// 改变藏经阁背包中部分物品的归属
    /// </summary>
    [ProtoContract]
    public class ChangeBookPackGoods
    {
        /// <summary>
        /// 改名后背包的位置
        /// </summary>
        [ProtoMember(1)]
        public Int64 GoodsDbId;

        /// <summary>
        /// 道具的新数量
        /// </summary>
        [ProtoMember(2)]
        public Int32 num;
    }

    /// <summary>
    /// 物品数量信息
    /// </summary>
    [ProtoContract]
    public class GoodsPackCountData
    {
        /// <summary>
        /// 物品武一ID
        /// </summary>
        [ProtoMember(1)]
        public Int64 dbid;

        /// <summary>
        /// 物品数量
        /// </summary>
        [ProtoMember(2)]
        public Int32 Count;
    }

    /// <summary>
    /// 技能和符文的CD
    /// </summary>
    [ProtoContract]
    public class SkillsClientCDData
    {
        /// <summary>
        /// ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 SkillID;

        /// <summary>
        /// 开始时间
        /// </summary>
        [ProtoMember(2)]
        public Int64 StartTicks;

        /// <summary>
        /// CD时间
        /// </summary>
        [ProtoMember(3)]
        public Int64 CdTicks;
    }

    /// <summary>
    /// 切割石头
    /// </summary>
    [ProtoContract]
    public class CutStoneClientData
    {
        /// <summary>
        /// 鬼源任务ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 TaskID;

        /// <summary>
        /// 位置
        /// </summary>
        [ProtoMember(2)]
        public Int32 position;

        /// <summary>
        /// 物品信息
        /// </summary>
        [ProtoMember(3)]
        public CutStoneGoods goodsInfo;
    }

    /// <summary>
    /// Item and count carried by CutStoneClientData.goodsInfo. That member has no initializer, so a
    /// message without it deserializes with goodsInfo null. A Num of 0 is not written and reads
    /// back as 0.
    /// </summary>
    [ProtoContract]
    public class CutStoneGoods
    {
        /// <summary>
        /// 物品ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 GoodsID;

        /// <summary>
        /// 物品个数
        /// </summary>
        [ProtoMember(2)]
        public Int32 Num;

    }

    /// <summary>
    /// 移动类技能发送数据
    /// </summary>
    [ProtoContract]
    public class ReqRelSkillMoveData
    {
        /// <summary>
        /// 玩家的角色ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 RoleID;

        /// <summary>
        /// 移动位置X
        /// </summary>
        [ProtoMember(2)]
        public Int32 MovePosX;

        /// <summary>
        /// 移动位置Y
        /// </summary>
        [ProtoMember(3)]
        public Int32 MovePosY;

        /// <summary>
        /// 移动事件
        /// </summary>
        [ProtoMember(4)]
        public Int32 MoveTime;

        /// <summary>
        /// 技能ID
        /// </summary>
        [ProtoMember(5)]
        public Int32 SkillID;
    }

    /// <summary>
    /// 设置参数数据
    /// </summary>
    [ProtoContract]
    public class UpSetingParmData
    {
        /// <summary>
        /// 类型ID
        /// </summary>
        [ProtoMember(1)]
        public Int32 TypeID;

        /// <summary>
        /// 值
        /// </summary>
        [ProtoMember(2)]
        public Int32 Val;
    }
}
