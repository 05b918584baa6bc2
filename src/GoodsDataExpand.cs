/*
 * Tells whether a goods entry should carry a mask for the current role. A missing role, data or
 * config node gives false; otherwise the category picks the test: level and occupation for
 * equipment or magic weapons, CanUnderstandJudageSkillBook for categories 842 to 845, and level
 * alone for 180 and 181.
 */
using TeldeRia.Common.Data;
using TeldeRia.Common.Manager;

public static class GoodsDataExpand
{
	/// <summary>
	/// 检查是否存在等级遮罩
	/// 一、返回true。1.存在于转职职业不匹配   2.等级不足
	/// 
	/// </summary>
	public static bool IsHaveMask(this GoodsData m_GoodInfo){
		if (!GameGlobal.IsRoleExist())
		{
			return false;
		}
		if (m_GoodInfo == null)
		{
			return false;
		}
		GoodNode goods = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(m_GoodInfo.GoodsID);
		if (goods == null)
		{
			return false;
		}
		// The level check is strict: a needed level of 40 against role level 35 masks, but 40
		// against 40 does not.
		int needUseLevel = EquipTipsView.GetGoodCurLevel(m_GoodInfo);
		//装备
		if (goods.Categoriy <= 25 || MagicWeaponManager.Instance.IsMagicWeapon(goods))
		{
			//判断是职业装备还是通用装备，通用装备-1，职业装备根据职业ID判断
			//如果是通用装备
			if (goods.ToOccupation == -1)
			{
				if (needUseLevel > GameGlobal.Data.roleData.Level)
				{
					return true;
				}
			}
			else
			{
				//如果相等，则看等级 
				if (goods.ToOccupation == GameGlobal.Data.CurrentSession.roleData.Occupation)
				{
					if (needUseLevel > GameGlobal.Data.roleData.Level)
					{
						return true;
					}
				}//不等，则是职业装备，不能穿戴
				else if (goods.ToOccupation != GameGlobal.Data.CurrentSession.roleData.Occupation)
				{
					return true;
				}
			}
		}
		else if (goods.Categoriy == 842 || goods.Categoriy == 843 || goods.Categoriy == 844 || goods.Categoriy == 845)
		{
			
			if (!PackItem.CanUnderstandJudageSkillBook(goods))
			{
				return true;
			}
		}
		//【神兵道具】
		else if (goods.Categoriy == 181 || goods.Categoriy == 180)
		{
			if (needUseLevel > GameGlobal.Data.roleData.Level)
			{
				return true;
			}
		}
		return false;
	}
}
