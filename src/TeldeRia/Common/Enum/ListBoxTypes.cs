/*
 * List box kinds: None is -1, so RoleAttrib is 0 and the rest follow implicitly up to
 * YuansuStoreHouse at 15.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum ListBoxTypes
    {
        None=-1,
        RoleAttrib,
        Parcel,
        Skill,
        MainQuickKey,
        OtherQuickKey,
        Forge,
        Enchance,
        BuyOut,
        Exchange,
        SaleOut,
        AutoFight,
        PetSite,
        Upgrade,
        Embeded,
        JinDanStoreHouse,
        YuansuStoreHouse,
    }
}
