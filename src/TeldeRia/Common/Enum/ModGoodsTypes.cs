/*
 * Goods operation codes, each set explicitly from Abandon 0 to ReplaceDressFabao 13, followed by
 * upper-case aliases that reuse those same numbers.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum ModGoodsTypes
    {
        Abandon = 0,
        EquipLoad = 1,
        EquipUnload = 2,
        ModValue = 3,
        Destroy = 4,
        SaleToNpc = 5,
        AddDress = 6,
        DressLoad = 7,
        DressUnload = 8,
        RefreshJailItem = 9,
        DressFabaoLoad = 10,
        DressFabaoUnload = 11,
        ReplaceEquip = 12,
        ReplaceDressFabao = 13,
        // The names the goods operation messages use (GameNetworkManager).
        ABANDON = Abandon,
        /// <summary>
        /// Each alias equals its target, so Enum.Parse accepts either name, while ToString on such
        /// a value may return either name; RefreshJailItem (9) and ReplaceEquip (12) have no alias.
        /// </summary>
        LOAD_EQUIP = EquipLoad,
        UNLOAD_EQUIP = EquipUnload,
        OPERATE_BIBEAD = ModValue,
        RECYCLE_CLOTHES = Destroy,
        RECYCLE = SaleToNpc,
        TRANSFORM_TO_CLOTHESCAT = AddDress,
        PUT_ON_DRESS = DressLoad,
        TAKE_OFF_DRESS = DressUnload,
        LOAD_FABAO = DressFabaoLoad,
        UNLOAD_FABAO = DressFabaoUnload,
        /// <summary>
        /// REPLACE_FABAO is 13, the last code.
        /// </summary>
        REPLACE_FABAO = ReplaceDressFabao




    }
}
