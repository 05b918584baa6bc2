/*
 * Type codes with explicit values and gaps: 0 to 6, then 9, 12 and 13; no member has 7, 8, 10 or
 * 11.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum JieriDuobeiTypes
    {
        None=0,
        AngelTemple=1,
        Battle=2,
        PKKing=3,
        GuZhanChang=4,
        ZuDuiFuBen=5,
        ZhuanHuanTimes=6,
        ZhuanHuanReward=9,
        MobaiTimes = 12,
        HeCheng=13
    }
}
