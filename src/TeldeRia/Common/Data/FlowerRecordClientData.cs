/*
 * Protobuf record of one role in the flower records: id, name, sex, occupation and last flower
 * time, plus a list of FlowerRecordData. This type and FlowerRecordData each hold a list of the
 * other.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FlowerRecordClientData
    {
        [ProtoMember(1)]
        public long LastFlowerTime;
        [ProtoMember(2)]
        public List<FlowerRecordData> acceptFlowerDataDBList;
        [ProtoMember(3)]
        public int Occupation;
        [ProtoMember(4)]
        public int Sex;
        [ProtoMember(5)]
        public string RoleName;
        [ProtoMember(6)]
        public int RoleID;
    }
}
