using ProtoBuf;


namespace TeldeRia.Common.Data {
        /// <summary>
        ///玩家排队信息
        /// </summary>
        [ProtoContract]
        public class WaitingClientData {

            /// <summary>
            /// 排队处于排队队列中的位置（0为空位）索引从1开始 
            /// </summary>
            [ProtoMember(1)]
            public int waitingIndex;
            /// <summary>
            /// 排队总人数
            /// </summary>
            [ProtoMember(2)]
            public int waitingAllNum;
            /// <summary>
            /// 小于等于0表示排队时间到，只有大于0时表示还在排队中 
            /// </summary>
            [ProtoMember(3)]
            public int waitingLeftSecond;
            /// <summary>
            /// 0：表示登陆排队，1：服务器繁忙排队，2：断线重连排队3
            /// 3：踢出排队序列
            /// </summary>
            [ProtoMember(4)]
            public int waitingState;

        }
    }
