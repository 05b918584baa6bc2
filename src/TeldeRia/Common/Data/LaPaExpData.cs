/*
 * Holds a list of LaPaAddExpType entries and an int tick count. An empty list arrives as null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class LaPaExpData
    {
        [ProtoMember(1)]
        public List<LaPaAddExpType> LaPaAddExpTypeList;
        [ProtoMember(2)]
        public int Ticks;
    }
}
