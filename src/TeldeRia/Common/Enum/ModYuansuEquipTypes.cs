/*
 * None is -1, then EquipUnload 0 through EquipMod 4; here unload comes before load, unlike in
 * ModGoodsTypes.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum ModYuansuEquipTypes
    {
        None = -1,
        EquipUnload = 0,
        EquipLoad = 1,
        EquipAdd = 2,
        EquipRemove=3,
        EquipMod=4
    }
}
