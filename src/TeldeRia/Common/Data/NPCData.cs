/*
 * Describes an NPC by its id, its extension id and a list of operation ids, which arrives as null
 * when empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class NPCData
    {
        [ProtoMember(1)]
        public int NPCID;
        [ProtoMember(2)]
        public int ExtensionID;
        [ProtoMember(3)]
        public List<int> OperationIDs;
    }
}
