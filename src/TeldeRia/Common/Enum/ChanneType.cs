/*
 * Channel codes: none, official, ios and mac are 0 to 3.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum ChanneType
    {
        none            =   0,
        official        =   1,
        ios             =   2,
        mac             =   3,
        /// <summary>
        /// android and myCard jump to 6000 and 6001, far above the low codes.
        /// </summary>
        android         = 6000,

        myCard          = 6001,
    }
}
