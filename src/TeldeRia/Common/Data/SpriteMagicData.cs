using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 精灵体道法数据
    /// </summary>
    [ProtoContract]
    public class SpriteMagicData
    {
    	
    }
}
