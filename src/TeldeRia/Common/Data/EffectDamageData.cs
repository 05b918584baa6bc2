/*
 * Pairs an effect ID with the list of damage targets it hit; it is a plain class with no protobuf
 * attributes and only a two-argument constructor.
 */
using System.Collections.Generic;
namespace TeldeRia.Common.Data
{
    /// <summary>
    /// 可查看自动战斗的显示效果数据
    /// </summary>
    public class EffectDamageData
    {
        public int effectId;
        public List<DamageTarget> enemyList;

        /// <summary>
        /// Keeps the caller's list reference as given, so later changes to that list show through
        /// enemyList.
        /// </summary>
        public EffectDamageData(List<DamageTarget> list, int id)
        {
            enemyList = list;
            effectId = id;
        }
    }
}
