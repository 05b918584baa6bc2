/*
 * Lianlu operation kinds, numbered explicitly without gaps from Qianghua 0 to ShenqiZaizao 9; None
 * at -1 lies outside that range.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum LianluTypes
    {
        None = -1,
        Qianghua = 0,
        Zhuijia = 1,
        QianghuaChuancheng = 2,
        ZhuangbeiZhuansheng = 3,
        ZhuanshengBoli = 4,
        ZhuangbeiJinjie = 5,
        ZhuijiaChuancheng = 6,
        ZhuangbeiXilian = 7,
        XilianChuancheng = 8,
        ShenqiZaizao = 9
    }
}
