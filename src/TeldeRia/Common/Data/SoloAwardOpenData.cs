/*
 * Protobuf message describing one solo award opening record.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class SoloAwardOpenData
    {
        /// <summary>
        /// Tag numbers fix the wire format; renumbering breaks reading previously serialized data.
        /// </summary>
        [ProtoMember(1)]
        //数据库ID
        public int DbID;

        [ProtoMember(2)]
        //角色ID
        public int RoleId;

        [ProtoMember(3)]
        //物品ID
        public int ItemId;

        [ProtoMember(4)]
        //物品类型
        public int ItemCategory;

        [ProtoMember(5)]
        //开启数量                        
        public int OpenNum;

        [ProtoMember(6)]
        //开启时间(天)              
        public int OpenDay;

    }
}
