namespace TeldeRia.Common.Data
{
    [ProtoBuf.ProtoContract]
    public class ActivityData
    {
        [ProtoBuf.ProtoMember(1)]
        public int CfgID;//配置ID
        [ProtoBuf.ProtoMember(2)]
        public double ActivityValue;//活动值
        [ProtoBuf.ProtoMember(3)]
        public int CompleteState;//完成状态 <0未完成 0 完成判定 >0奖励领取状态
        /// <summary>
        /// This field has no ProtoMember, so it is never sent. After deserialization it keeps its
        /// default value.
        /// </summary>
        public int isOpen; //自定义的 是否开启
    }
}
