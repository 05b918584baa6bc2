/*
 * The Color_ members run from 0 to 4 implicitly, then the numbers jump to BaoShi at 24 and
 * continue up to Nothing at 30.
 */
using System;

namespace TeldeRia.Common.Enum
{
    public enum GetThingsIndexes
    {
        Color_Bai = 0,
        Color_Lv,
        Color_Lan,
        Color_Red,
        Color_Zi,
        BaoShi = 24,
        YuMao = 25,
        YaoPin = 26,
        JinBi = 27,
        MenPiaoCaiLiao = 28,
        QiTaDaoJu = 29,
        Nothing = 30
    }
}
