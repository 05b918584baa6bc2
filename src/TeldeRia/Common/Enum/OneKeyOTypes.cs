/*
 * None is set to 0 explicitly, and the four batch operations follow implicitly as 1 to 4.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum OneKeyOTypes
    {
        None                   = 0,

        BatchSaleOut,                 //批量放入回收
        BatchSaleBack,                //批量取回回收
        BatchSaleDamon,               //一键出售恶魔
        BatchSaleStoreDamon,          //一键仓库商曾寄售

    }
}
