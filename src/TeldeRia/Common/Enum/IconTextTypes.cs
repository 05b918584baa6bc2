/*
 * None is -1, so Qianghua, Zhuijia and Zhuansheng are 0 to 2.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum IconTextTypes
    {
        None = -1,
        Qianghua,
        Zhuijia,
        Zhuansheng,
    }
}
