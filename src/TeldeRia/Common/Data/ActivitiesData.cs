/*
 * Protobuf message carrying one activities XML string, empty by default.
 */
namespace TeldeRia.Common.Data
{
    [ProtoBuf.ProtoContract]
    public class ActivitiesData
    {
        [ProtoBuf.ProtoMember(1)]
        public string ActivitiesXmlString = string.Empty;//活动XML

    }
}
