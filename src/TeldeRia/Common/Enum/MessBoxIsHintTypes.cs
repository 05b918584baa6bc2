/*
 * Message box hint keys with explicit values 0 to 3, so reordering the members keeps each key's
 * number; None at -1 lies outside them.
 */
using System;

namespace TeldeRia.Common.Enum
{//要判断弹窗。点击不再提示。就用这个判断
    public enum MessBoxIsHintTypes
    {
        None = -1,
        SkillUpNeedMoJing = 0,              //技能升级椒消耗魔晶是否弹窗
        EquipHuishouNeedHint = 1,          //装备回收弹窗
        ImportantGoodsSaleNeedHint = 2,    //重要物品弹窗
        YuansuQianghuaSelectNeedHint=3      //元素强化界面选择药水是否弹窗
    }
}
