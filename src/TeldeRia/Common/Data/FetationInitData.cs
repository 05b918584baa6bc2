/*
 * Protobuf reply bundling target pet probability data, a list of egg goods and a left_sec count.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FetationInitData
    {
        [ProtoMember(1)]
        public FetationPetProbData tar_data;
        [ProtoMember(2)]
        public List<GoodsData> egg_list;
        [ProtoMember(3)]
        public int left_sec;
    }
}
