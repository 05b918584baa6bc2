/*
 * Carries a single int Ret under tag 1.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class RefOneKeyAppBhData
    {
        [ProtoMember(1)]
        public int Ret;
    }
}
