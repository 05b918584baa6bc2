/*
 * Carries only a role id, under tag 1.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ReqOneKeyAppBhData
    {
        [ProtoMember(1)]
        public int RoleID;
    }
}
