/*
 * None is -1, so ZuoShou, YouShou and ZuoYouShou take 0, 1 and 2.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum HandTypes
    {
        None = -1,
        ZuoShou,
        YouShou,
        ZuoYouShou
    }
}
