/*
 * Keeps item cooldown records for each role in a single shared instance, keyed by role ID. Queries
 * first find the current role's record through GameGlobal, then the item's entry, then compare the
 * current time with the entry's start plus its duration. CheckAddRoleCoolDown creates a role's
 * empty record. Until that record exists, every query reports that nothing is cooling down.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;

namespace TeldeRia.Common
{
    /// <summary>
    /// 冷却时间管理
    /// </summary>
    public class RoleGoodCoolDownMgr
    {
        /// <summary>
        /// The shared instance, created on the first read of Mgr.
        /// </summary>
        private static RoleGoodCoolDownMgr _mgt = null;
        /// <summary>
        /// Maps a role ID to that role's cooldown record. An entry is only added by
        /// CheckAddRoleCoolDown.
        /// </summary>
        private Dictionary<int, RoleCoolDown> _roleGoodCoolDownDict = new Dictionary<int, RoleCoolDown>();

        public RoleGoodCoolDownMgr()
        { }
        public static RoleGoodCoolDownMgr Mgr
        {
            get
            {
                if (_mgt == null)
                {
                    _mgt = new RoleGoodCoolDownMgr();
                }
                return _mgt;
            }
        }

        #region//外部接口
        /// <summary>
        /// 指定物品是否在冷却时间
        /// </summary>
        /// <param name="goodsID"></param>
        /// <returns></returns>
        public bool GoodsCoolDown(int goodsID)
        {
            RoleCoolDown roleGoodCoolDown = GetRoleCoolDown();
            if (roleGoodCoolDown == null)
            {
                return false;
            }

            CoolDownItem cdItem = null;
            bool getState = roleGoodCoolDown.GoodsCoolDownDict.TryGetValue(goodsID, out cdItem);
            if (!getState)
            {
                return false;
            }

            // Any of these outcomes counts as not cooling down: no role, no record for the role,
            // or no entry for the item.
            long nowTime = GameGlobal.GetFangZhiJiaSuTime();
            // The end instant itself still counts as cooling down. For example, with start 1000
            // and a duration of 500, a time of 1500 returns true and 1501 returns false.
            if (nowTime > cdItem.StartTicks + cdItem.CDTicks)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 是否在冷却中
        /// </summary>
        /// <param name="goodsID"></param>
        /// <param name="cdTime">返回的冷却时间</param>
        /// <returns></returns>
        public bool GoodsCoolDown(int goodsID, out long cdTime)
        {
            cdTime = 0;
            RoleCoolDown roleGoodCoolDown = GetRoleCoolDown();
            if (roleGoodCoolDown == null)
            {
                return false;
            }

            CoolDownItem cdItem = null;
            //获取该goodsid 冷却项
            bool getState = roleGoodCoolDown.GoodsCoolDownDict.TryGetValue(goodsID, out cdItem);
            if (!getState)
            {
                return false;
            }
            //获取当前时间
            long nowTime = GameGlobal.GetFangZhiJiaSuTime();
            //判断是否冷却
            if (nowTime > cdItem.StartTicks + cdItem.CDTicks)
            {
                return false;
            }
            // Remaining time is the end minus now, in the same units as the ticks. For example,
            // (1000 + 500) - 1200 gives 300.
            cdTime = (cdItem.StartTicks + cdItem.CDTicks) - nowTime;
            return true;
        }



        /// <summary>
        /// 获取玩家的Cool down 设置
        /// </summary>
        /// <returns></returns>
        public RoleCoolDown GetRoleCoolDown()
        {
            // Returns null when no role exists. The role-ID lookup below is skipped in that case.
            if (GameGlobal.IsRoleExist() == false)
                return null;

            RoleCoolDown roleCoolDown = null;
            // TryGetValue leaves roleCoolDown null when this role has no record yet.
            _roleGoodCoolDownDict.TryGetValue(GameGlobal.Data.RoleID, out roleCoolDown);

            return roleCoolDown;
        }

        /// <summary>
        /// 获取物品冷却时间
        /// </summary>
        /// <param name="colItem"></param>
        /// <returns></returns>
        public bool TryGetCoolDownItem(int goodId, out CoolDownItem colItem)
        {
            bool ret = false;
            colItem = null;

            if (GameGlobal.IsRoleExist() == false)
                return ret;

            RoleCoolDown roleGoodCoolDown = GetRoleCoolDown();
            if (roleGoodCoolDown != null)
            {
                // On a miss, colItem is null and the method returns false.
                ret = roleGoodCoolDown.GoodsCoolDownDict.TryGetValue(goodId, out colItem);
            }

            return ret;

        }
        #endregion
        
        #region//内部函数
        /// <summary>
        /// 若不存在 则添加
        /// </summary>
        /// <param name="roleID"></param>
        public void CheckAddRoleCoolDown(int roleID)
        {
            // Calling this again for the same role ID keeps the existing record and its entries.
            if (!_roleGoodCoolDownDict.ContainsKey(roleID))
            {
                RoleCoolDown roleCoolDown = new RoleCoolDown()
                {
                    RoleID = GameGlobal.Data.roleData.RoleID
                };
                _roleGoodCoolDownDict[roleID] = roleCoolDown;
            }
        }
        #endregion
    }
}
