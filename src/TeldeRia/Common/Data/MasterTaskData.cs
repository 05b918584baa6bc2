/*
 * Pairs an int ret with a nested TaskData message.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class MasterTaskData
    {
        [ProtoMember(1)]
        public int ret;
        [ProtoMember(2)]
        public TaskData task;
    }
}
