/*
 * Protobuf record of one Fabao set: its id, effect id, name, level, item count and wash type, with
 * its attributes as FabaoAttrDataItem entries.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FabaoSetAttrData
    {
        [ProtoMember(1)]
        public List<FabaoAttrDataItem> AttrsList;
        [ProtoMember(2)]
        public int SetId;
        [ProtoMember(3)]
        public int EffectId;
        [ProtoMember(4)]
        public string Name;
        [ProtoMember(5)]
        public int Level;
        [ProtoMember(6)]
        public int ItemNum;
        [ProtoMember(7)]
        public int WashType;
    }
}
