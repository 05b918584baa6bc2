using ProtoBuf;

namespace TeldeRia.Common.Data {
        /// <summary>
        ///王城地图数据
        /// </summary>
        [ProtoContract]
        public class WangChengMapInfoData {

            /// <summary>王城战战斗结束时间</summary>
            [ProtoMember(1)]
            public long FightingEndTime;

            /// <summary>王城战状态 0为不在战斗状态 1为战斗状态</summary>
            [ProtoMember(2)]
            public int FightingState;

            /// <summary>下一次王城战时间</summary>
            [ProtoMember(3)]
            public string NextBattleTime = string.Empty;

            /// <summary>王族帮会名称</summary>
            [ProtoMember(4)]
            public string WangZuBHName = string.Empty;

            /// <summary>王族帮会id</summary>
            [ProtoMember(5)]
            public int WangZuBHid = -1;
            
        }
    }
