using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// One experience line of LaPaExpData: base experience, its multiplier and the kind of experience.
    /// </summary>
    [ProtoContract]
    public class LaPaAddExpType
    {
        [ProtoMember(1)]
        public long Experience;
        [ProtoMember(2)]
        public int Multiple;
        [ProtoMember(3)]
        public int ExpType;
    }
}
