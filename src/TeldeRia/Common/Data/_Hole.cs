/*
 * Protobuf messages describing equipment sockets: HoleState holds one socket's ID, state code and
 * gem, and HolesDataToClient bundles every socket of one equipment item with its operation mode
 * and binding flag.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 1.用于外部对象交互传输数据人物一个孔的基本数据
    /// time：2013-03-12
    /// </summary>
    [ProtoContract]
    public class HoleState
    {
        /// <summary>
        /// HoleId and State both default to -1, so a new HoleState reads as an opened socket with
        /// no gem under the State codes.
        /// </summary>
        [ProtoMember(1)]
        public int HoleId = -1; 
        [ProtoMember(2)]
        public int State = -1;//孔的状态-1已打开还没镶嵌0未打开1已镶嵌无绝活2 已镶嵌绝活  
        [ProtoMember(3)]
        public int StoneId;//镶嵌的宝石ID
        [ProtoMember(4)]
        public int SubType;//镶嵌的宝石的种类（1攻击2血量3防守）
    }

    /// <summary>
    /// 3.用于外部对象交互传输数据,人物的全部孔状态数据发送到服务器
    /// time：2013-03-12
    /// </summary>
    [ProtoContract]
    public class HolesDataToClient
    {
        [ProtoMember(1)]
        public long gooddbid;//装备唯一ID
        [ProtoMember(2)]
        public int modeType = -1;//-1代表后台合成，1代表镶嵌, 
        [ProtoMember(3)]
        public int binding = -1;//-1代表后台合成，2代表合成部位是绑定或者镶嵌
        [ProtoMember(4)]
        public List<HoleState> HoleStates = new List<HoleState>();
    }
}
