using System.Collections.Generic;
using ProtoBuf;
namespace TeldeRia.Common.Data {
    /// <summary>
    ///客户端主动向服务器取仓库数据传出数据
    /// </summary>
    [ProtoContract]
    public class WareHouseDetail {
        /// <summary>数据状态标志</summary>
        [ProtoMember(1)]
        public int state;
        /// <summary>本周使用开启页数</summary>
        [ProtoMember(3)]
        public int weekOpenNum;
        /// <summary>已经开启页数</summary>
        [ProtoMember(2)]
        public int totalOpenNum;
        /// <summary>购买仓库时间 单位：秒</summary>
        [ProtoMember(4)]
        public long startTime;

        //物品(六页)有物品的放入
        [ProtoMember(5)]
        public List<WareHousePart> whoreHouse;
    }

    /// <summary>仓库里的物品信息</summary>
    [ProtoContract]
    public class WareHousePart {
        /// <summary>仓库选项卡ID</summary>
        [ProtoMember(1)]
        public int tabsIndex;
        /// <summary>状态标记 0空位 1关闭 2开放</summary>
        [ProtoMember(2)]
        public int state;
        /// <summary>每页有多少格子</summary>
        [ProtoMember(3)]
        public int GCount;
        /// <summary>该页物品最后所在的位置面板 bit位表示有无 一个字节可以表示8个格子 例如10位背包：2个字节=16bit表示存在 5byte << 4位</summary>
        [ProtoMember(4)]
        public byte[] position;
        /// <summary>当前格里的物品列表，如果后台数据有物品数据，就当即刷新到对应格子里面</summary>
        [ProtoMember(5)]
        public List<GoodsData> GoodList;
    }
    
    /// <summary>存进仓库和取出仓库的物品列表</summary>
    [ProtoContract]
    public class GoodItemSimple {
        /// <summary>物品是有的数据库唯一ID</summary>
        [ProtoMember(1)]
        public long goodDBID;
        /// <summary>物品在哪个位置面板</summary>
        [ProtoMember(2)]
        public int site;
        /// <summary>物品在背包那个格子</summary>
        [ProtoMember(3)]
        public int tabs;
        /// <summary>主背包位置索引</summary>
        [ProtoMember(4)]
        public int bagIndex;
        /// <summary>如果不是主背包有另外的分类，Pack包 主要用于存取</summary>
        [ProtoMember(5)]
        public int bagIndexPack;
    }

    /// <summary>存取时候返回数据</summary>
    [ProtoContract]
    public class InPutWareHouseOrOutPut {
        /// <summary>当前操作者ID</summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>0成功 其他都是失败</summary>
        [ProtoMember(2)]
        public int result;
        /// <summary>失败不发 成功的GOODID 用户删除原来背包里的ID</summary>
        [ProtoMember(3)]
        public List<GoodItemSimple> goodID;
    }

    /// <summary>仓库开格子返回信息</summary>
    [ProtoContract]
    public class WareHouseDeblock {
        /// <summary>当前操作者ID</summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>开启新格子是否成功 状态码</summary>
        [ProtoMember(2)]
        public int result;
        /// <summary>开启仓库格子状态</summary>
        [ProtoMember(3)]
        public WareHousePart deblocktabs;
    }

    /// <summary>仓库整理传客户端返回值</summary>
    [ProtoContract]
    public class WareHouseTidy {
        /// <summary>当前操作者ID</summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>仓库整理数据状况</summary>
        [ProtoMember(2)]
        public WareHousePart deblocktabs;
    }

    /// <summary>当然一只打开的页数一起整理 </summary>
    [ProtoContract]
    public class WareHouseTidyAll {
        /// <summary>当前操作者RoleID</summary>
        [ProtoMember(1)]
        public int RoleID;
        /// <summary>当前数据传送到仓库状态</summary>
        [ProtoMember(2)]
        public WareHouseDetail deblocktabs;
    }
}
