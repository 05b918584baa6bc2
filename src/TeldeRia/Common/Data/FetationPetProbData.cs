/*
 * Protobuf record of a pet pairing: target pet data, per-pet egg probabilities, and for each of
 * two sides an owner name, template id, stage, pet name, AptLev and growth. AddGoodsData carries
 * it as petEggInfo.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class FetationPetProbData
    {
        [ProtoMember(1)]
        public FetationPetData tar_data;
        [ProtoMember(2)]
        public List<PetProbData> pet_egg_prob;
        [ProtoMember(3)]
        public string OwnerName1;
        [ProtoMember(4)]
        public string OwnerName2;
        /// <summary>
        /// The side 1 and side 2 fields alternate by tag (5–14), so each matching pair sits on two
        /// consecutive tags.
        /// </summary>
        [ProtoMember(5)]
        public int PetTemplateID1;
        [ProtoMember(6)]
        public int PetStage1;
        [ProtoMember(7)]
        public int PetTemplateID2;
        [ProtoMember(8)]
        public int PetStage2;
        [ProtoMember(9)]
        public string PetName1;
        [ProtoMember(10)]
        public string PetName2;
        [ProtoMember(11)]
        public int PetAptLev1;
        [ProtoMember(12)]
        public int PetAptLev2;
        [ProtoMember(13)]
        public int PetGrowth1;
        [ProtoMember(14)]
        public int PetGrowth2;
        /// <summary>
        /// EggCreateTime is an int, unlike the long time fields of AddGoodsData.
        /// </summary>
        [ProtoMember(15)]
        public int EggCreateTime;
    }
}
