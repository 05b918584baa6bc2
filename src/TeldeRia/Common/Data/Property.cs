/*
 * Protobuf record of a role's level and class attributes: active EquipProAgile values keyed by
 * int, plus a list for swapped-in equipment.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TeldeRia.Common.Data
{ 
    /// <summary>
    /// time：2013-04-10
    /// 侧重于主角身上的等级加职业属性
    /// </summary>
    [ProtoContract]
    public class Property
    {
        [ProtoMember(1)]
        public Dictionary<int, EquipProAgile> online;//当前生效的属性
        [ProtoMember(2)]
        public List<EquipProAgile> substitute;//替上装备的属性
    }
}
