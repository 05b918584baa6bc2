/*
 * Combines a state code, a LuckPackData, two float prices, a currency symbol and a recharge id
 * into one response. The prices travel as 32-bit floats.
 */
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    [ProtoContract]
    public class LuckPackDataResponse
    {
        [ProtoMember(1)]
        public int State;
        [ProtoMember(2)]
        public LuckPackData LuckPack;
        [ProtoMember(3)]
        public float OriginalPrice;
        [ProtoMember(4)]
        public float PresentPrice;
        [ProtoMember(5)]
        public string CurrencySymbol;
        [ProtoMember(6)]
        public int RechargeID;
    }
}
