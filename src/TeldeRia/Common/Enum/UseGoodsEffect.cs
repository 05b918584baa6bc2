/*
 * Goods-use effect positions, explicitly numbered 0 to 3.
 */
namespace TeldeRia.Common.Enum
{
	public enum UseGoodsEffect
	{
		UseGoodsEffectWithUI = 0,
		UseGoodsEffectWithForward = 1,
		UseGoodsEffectWithBottom = 2,
		UseGoodsEffectWithTop = 3
	}
}
