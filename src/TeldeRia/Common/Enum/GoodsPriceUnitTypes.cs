/*
 * Price unit codes run explicitly from Jinbi 0 to Shituzhi 5, with None at -1.
 */
namespace TeldeRia.Common.Enum
{
    public enum GoodsPriceUnitTypes
    {
        None = -1,
        Jinbi = 0,
        Jifen = 1,
        Zhuanshi = 2,
        BindZhuanshi = 3,
        BindJinBi = 4,
        Shituzhi = 5
    }
}
