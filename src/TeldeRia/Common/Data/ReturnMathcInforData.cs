/*
 * Returns two int success fields together with a list of SimpleRoleData entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class ReturnMathcInforData
    {
        [ProtoMember(1)]
        public int success;
        [ProtoMember(2)]
        public int successNumber;
        [ProtoMember(3)]
        public List<SimpleRoleData> info;
    }
}
