/*
 * Market search modes with implicit values, from SearchAll 0 to TypeAndFilterOpts 3.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum MarketSearchTypes
    {
        SearchAll,
        SearchRoleName,
        SearchGoodsIDs,
        TypeAndFilterOpts,
    }
}
