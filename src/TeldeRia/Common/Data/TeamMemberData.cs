/*
 * Protobuf message that describes one team member. It holds identity, level and stats, and where
 * the member is (map, copy map, line, position). It also holds current and max life, and the look
 * data used to draw the member (goods, wing, dress lists, mount, picture). Last come combat force
 * and online state.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class TeamMemberData
    {
        [ProtoMember(1)]
        public string RoleName;
        [ProtoMember(2)]
        public int RoleID;
        [ProtoMember(3)]
        public int Level;
        [ProtoMember(4)]
        public int InnerBeauty;
        [ProtoMember(5)]
        public int Practice;
        [ProtoMember(6)]
        public int FallowState;
        [ProtoMember(7)]
        public int Occupation;
        [ProtoMember(8)]
        public int RoleSex;
        [ProtoMember(9)]
        public int ChangeLifeLev;
        [ProtoMember(10)]
        public int MapCode;
        [ProtoMember(11)]
        public int CopyMapID;
        [ProtoMember(12)]
        public int CurrentLifeV;
        [ProtoMember(13)]
        public int MaxLifeV;
        [ProtoMember(14)]
        public int LineID;
        /// <summary>
        /// The position is held as integers here, unlike the float coordinates of
        /// SpriteNotifyOtherMoveData.
        /// </summary>
        [ProtoMember(15)]
        public int PosX;
        [ProtoMember(16)]
        public int PosY;
        [ProtoMember(17)]
        public int IsKeyGoods;
        [ProtoMember(18)]
        public List<GoodsData> GoodsData;
        /// <summary>
        /// A nested message, which stays null when the sender sets no wing.
        /// </summary>
        [ProtoMember(19)]
        public WingData WingData;
        [ProtoMember(20)]
        public List<GoodsData> DressList;
        [ProtoMember(21)]
        public List<int> DressShowList;
        [ProtoMember(22)]
        public int SeatFunctionID;
        [ProtoMember(23)]
        public int IsMount;
        [ProtoMember(24)]
        public int CombatForce;
        [ProtoMember(25)]
        public int RolePic;
        [ProtoMember(26)]
        public int OnlineState;
    }
}
