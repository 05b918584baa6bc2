/*
 * Protobuf-net contracts for ranking lists, in two shapes. In the first, RankDataMinInfor groups a
 * baseTypeCharts triple, the myself RankData row, and a CHartsListValue holding begin, end and a
 * RankData list. The second is the simpler PaiHangData, a list of PaiHangItemData entries, which
 * NewZoneActiveData also reuses.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 排行榜数据
    /// </summary>
    [ProtoContract]
    public class RankData
    {
        /// <summary>
        /// 角色Id
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

        /// <summary>
        /// 角色名称
        /// </summary>
        [ProtoMember(2)]
        public string RoleName;

        /// <summary>
        /// 帮会名称
        /// </summary>
        [ProtoMember(3)]
        public string bhName;

        /// <summary>
        /// 职业
        /// </summary>
        [ProtoMember(4)]
        public int occupation;

        /// <summary>
        /// 排名
        /// </summary>
        [ProtoMember(5)]
        public int rank;

        /// <summary>
        /// 数据值1
        /// </summary>
        [ProtoMember(6)]
        public long Val1;

        /// <summary>
        /// 数据值2
        /// </summary>
        [ProtoMember(7)]
        public int Val2;

        /// <summary>
        /// 数据值3
        /// </summary>
        [ProtoMember(8)]
        public int Val3;


        /// <summary>
        /// Str1 to Str3 are string slots next to Val1 to Val3. Here Val1 is a long while Val2 and
        /// Val3 are ints.
        /// </summary>
        [ProtoMember(9)]
        public string Str1;


        [ProtoMember(10)]
        public string Str2;

        [ProtoMember(11)]
        public string Str3;
    }
}

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RankDataMinInfor
    {
        [ProtoMember(1)]
        public int roleID;

        /// <summary>
        /// types holds the three ints Maintypes, types and auiliaryType together in one nested
        /// message.
        /// </summary>
        [ProtoMember(2)]
        public baseTypeCharts types;

        [ProtoMember(3)]
        public RankData myself;

        /// <summary>
        /// Despite its name, this Val1 is a CHartsListValue, not a number. It carries begin, end
        /// and a RankData list.
        /// </summary>
        [ProtoMember(4)]
        public CHartsListValue Val1;
    }

    [ProtoContract]
    public class baseTypeCharts
    {
        [ProtoMember(1)]
        public int Maintypes;

        [ProtoMember(2)]
        public int types;

        [ProtoMember(3)]
        public int auiliaryType;

    }

    [ProtoContract]
    public class CHartsListValue
    {
        [ProtoMember(1)]
        public int begin;

        [ProtoMember(2)]
        public int end;

        /// <summary>
        /// Val1 is null on a new instance. Protobuf-net writes it as repeated RankData messages
        /// under tag 3.
        /// </summary>
        [ProtoMember(3)] public List<RankData> Val1;
    }
}

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 排行榜数据
    /// </summary>
    [ProtoContract]
    public class PaiHangData
    {
        /// <summary>
        /// 排行榜类型
        /// </summary>
        [ProtoMember(1)]
        public int PaiHangType;

        /// <summary>
        /// 排行列表
        /// </summary>
        [ProtoMember(2)]
        public List<PaiHangItemData> PaiHangList;
    }

    /// <summary>
    /// 排行子项数据
    /// </summary>
    [ProtoContract]
    public class PaiHangItemData
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        [ProtoMember(1)]
        public int RoleID;

        /// <summary>
        /// 角色名称
        /// </summary>
        [ProtoMember(2)]
        public string RoleName;

        /// <summary>
        /// 数值1
        /// </summary>
        [ProtoMember(3)]
        public int Val1;

        /// <summary>
        /// 数值2
        /// </summary>
        [ProtoMember(4)]
        public int Val2;

        /// <summary>
        /// 数值3
        /// </summary>
        [ProtoMember(5)]
        public int Val3;

        /// <summary>
        /// uid is null on a new instance. In PaiHangItemData, Val1 is an int, unlike the long Val1
        /// in RankData.
        /// </summary>
        [ProtoMember(6)]
        public string uid;
    }
}
