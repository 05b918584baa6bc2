/*
 * Builds RoleModelProfile objects from the game's several role-data shapes. Each public
 * GetRoleModelProfile overload creates a profile from occupation and sex, fills its parts through
 * ParseRoleModelRes, and then calls InitPartList so PartList reflects the final head and body.
 * ParseRoleModelRes tries its sources in a fixed priority: shown fashion clothes, then equipped
 * goods, then the default naked parts, then the default weapons. It returns as soon as the profile
 * is full. Because the profile's setters ignore writes to parts already set, an earlier source
 * keeps priority and later sources only fill the gaps it left.
 */
namespace TeldeRia.Common
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using TeldeRia.Common.Data;
    using TeldeRia.Common.Manager;

    /// <summary>
    /// 角色模型数据解析
    /// </summary>
    public class RoleModelProfileExtract
    {

        #region 静态方法
        /// <summary>
        /// 主角
        /// </summary>
        /// <param name="roleData"></param>
        public static RoleModelProfile GetRoleModelProfile(RoleDataMini roleData)
        {
            // RoleID is not copied here, so it stays 0.
            RoleModelProfile profile = NewRoleModelProfole(roleData.Occupation, roleData.RoleSex);
            profile = ParseRoleModelRes(profile, roleData.GoodsDataList, roleData.DressShowList, roleData.DressList);
            profile.InitPartList();
            return profile;
        }

        public static RoleModelProfile GetRoleModelProfile(TeamMemberData roleData)
        {
            RoleModelProfile profile = NewRoleModelProfole(roleData.Occupation, roleData.RoleSex);
            profile = ParseRoleModelRes(profile, roleData.GoodsData, roleData.DressShowList, roleData.DressList);
            profile.InitPartList();
            return profile;
        }

        /// <summary>
        /// 获取角色的模型描述
        /// </summary>
        /// <param name="roleData"></param>
        /// <returns></returns>
        public static RoleModelProfile GetRoleModelProfile(RoleData roleData)
        {
            // A null role gives a null profile rather than a default one.
            if (roleData == null)
            {
                return null;
            }
            RoleModelProfile profile = NewRoleModelProfole(roleData.Occupation, roleData.RoleSex);
            // This is the only overload that copies RoleID into the profile.
            profile.RoleID = roleData.RoleID;
            profile = ParseRoleModelRes(profile, roleData.GoodsDataList, roleData.DressShowList, roleData.DressList);
            profile.InitPartList();
            return profile;
        }

        /// <summary>
        /// 获取角色的模型描述
        /// </summary>
        /// <param name="Occupation"></param>
        /// <param name="RoleSex"></param>
        /// <param name="GoodsDataList"></param>
        /// <param name="DressShowList"></param>
        /// <param name="DressList"></param>
        /// <returns></returns>
        public static RoleModelProfile GetRoleModelProfile(int Occupation, int RoleSex, List<GoodsData> GoodsDataList, List<int> DressShowList, List<GoodsData> DressList)
        {
            RoleModelProfile profile = NewRoleModelProfole(Occupation, RoleSex);
            profile = ParseRoleModelRes(profile, GoodsDataList, DressShowList, DressList);
            profile.InitPartList();
            return profile;
        }

        /// <summary>
        /// 获取当前发型后的角色的模型描述
        /// </summary>
        /// <param name="Occupation"></param>
        /// <param name="RoleSex"></param>
        /// <param name="GoodsDataList"></param>
        /// <param name="openDressList"></param>
        /// <returns></returns>
        public static RoleModelProfile GetRoleModelProfile(int Occupation, int RoleSex, List<GoodsData> GoodsDataList, List<ClothesNode> openDressList)
        {
            RoleModelProfile profile = NewRoleModelProfole(Occupation, RoleSex);
            profile = ParseRoleModelRes(profile, GoodsDataList, openDressList);
            profile.InitPartList();
            return profile;
        }

        private static RoleModelProfile NewRoleModelProfole(int occID, int sexID)
        {
            RoleModelProfile profile = new RoleModelProfile(occID, sexID);
            return profile;
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="goodsDatas"></param>
        /// <param name="openDressList"></param>
        private static RoleModelProfile ParseRoleModelRes(RoleModelProfile profile, List<GoodsData> goodsDatas, List<ClothesNode> openDressList)
        {
            // Fashion clothes are applied first so they take precedence over equipped goods for
            // any part they set.
            if (openDressList != null && openDressList.Count > 0)
            {
                ParseClothesNode(openDressList, profile);

                // Stops early once head, body and a weapon are all set; later sources could not
                // change them anyway.
                if (profile.IsFull())
                {
                    return profile;
                }
            }

            if (goodsDatas != null && goodsDatas.Count > 0)
            {
                ParseGoodsData(goodsDatas, profile);
                if (profile.IsFull())
                {
                    return profile;
                }

            }
            // Fills a head or body still missing from the class default parts for this occupation
            // and sex.
            string[] parts = GameGlobal.GetNakePartsList(profile.OccID, profile.SexID);
            if (parts != null && parts.Length > 0)
            {
                ParseDefaultEquipment(parts, profile);

                if (profile.IsFull())
                {
                    return profile;
                }
            }
            // This is reached only while the profile is still not full, for example when head and
            // body are set but no weapon is. If the default list is null or empty, the profile is
            // returned without a weapon.
            ParseDefualtWeapon(GameGlobal.GetWeapoonsList(profile.OccID), profile);

            return profile;
        }

        /// <summary>
        /// 解析
        /// </summary>
        /// <param name="profile"></param>
        /// <param name="goodsDatas"></param>
        /// <param name="dressShowList"></param>
        /// <param name="dressList"></param>
        private static RoleModelProfile ParseRoleModelRes(RoleModelProfile profile, List<GoodsData> goodsDatas, List<int> dressShowList, List<GoodsData> dressList)
        {
            // Turns the owned dress goods and the shown-dress ID list into ClothesNode entries,
            // then follows the same fallback chain as the other overload.
            List<ClothesNode> openDressList = GameGlobal.GetOpenClothesByGoodsData(dressList, dressShowList);
            if (openDressList != null && openDressList.Count > 0)
            {
                ParseClothesNode(openDressList, profile);

                if (profile.IsFull())
                {
                    return profile;
                }
            }

            if (goodsDatas != null && goodsDatas.Count > 0)
            {
                ParseGoodsData(goodsDatas, profile);
                if (profile.IsFull())
                {
                    return profile;
                }

            }
            string[] parts = GameGlobal.GetNakePartsList(profile.OccID, profile.SexID);
            if (parts != null && parts.Length > 0)
            {
                ParseDefaultEquipment(parts, profile);

                if (profile.IsFull())
                {
                    return profile;
                }
            }
            ParseDefualtWeapon(GameGlobal.GetWeapoonsList(profile.OccID), profile);

            return profile;
        }

        //解析时装节点
        private static void ParseClothesNode(List<ClothesNode> list, RoleModelProfile profile)
        {
            // An empty list returns without assigning Weapon, so the weapon slot stays open for
            // later sources.
            if (list == null || list.Count <= 0)
            {
                return;
            }
            // Weapons are collected locally and assigned once after the loop, because the Weapon
            // setter accepts a value only while the slot is empty. A list with no weapon entries
            // assigns an empty list, which still leaves the slot open.
            List<string> WeaponList = new List<string>();
            foreach (ClothesNode clothesNode in list)
            {
                // Entries with no goods data are logged and skipped.
                GoodNode node = clothesNode.GoodData;
                if (node == null)
                {
                    NKDebugTool.LogError("not found goods id");
                    continue;
                }
                if (DataTableManager.Get<ConfigGoods>().DRESS_HEAD_CATEGORY == node.Categoriy)
                {
                    // The resolved path has ".unity3d" removed, and the Head setter then prepends
                    // "Equip/", e.g. "x.unity3d" becomes "Equip/x".
                    profile.Head = GameGlobal.GetClothesByOccAndGender(profile.OccID, profile.SexID, node.ResName).Replace(".unity3d", string.Empty);
                }
                else if (DataTableManager.Get<ConfigGoods>().DRESS_BODY_CATEGORY == node.Categoriy)
                {
                    profile.Body = GameGlobal.GetClothesByOccAndGender(profile.OccID, profile.SexID, node.ResName).Replace(".unity3d", string.Empty);
                }
                else if (DataTableManager.Get<ConfigGoods>().DRESS_WEAPON_CATEGORY == node.Categoriy)
                {
                    string weapon = GameGlobal.GetClothesWeaponByOccAndGender(profile.OccID, profile.SexID, node.ResName);
                    // The "Equip/" prefix is added here because the Weapon setter does not add
                    // one.
                    weapon = string.Format("Equip/{0}", weapon).Replace(".unity3d", string.Empty);
                    WeaponList.Add(weapon);
                }



            }
            profile.Weapon = WeaponList;
        }


        //解析角色数据
        private static void ParseGoodsData(List<GoodsData> list, RoleModelProfile profile)
        {
            if (list == null || list.Count <= 0)
            {
                return;
            }
            List<string> WeaponList = new List<string>();
            foreach (GoodsData goodsdata in list)
            {
                // Only goods with Using greater than 0 contribute parts.
                if (goodsdata.Using > 0)
                {
                    GoodNode node = DataTableManager.Get<ConfigGoods>().GetGoodsXmlNodeByID(goodsdata.GoodsID);
                    if (node == null)
                    {
                        NKDebugTool.LogError("not found goods id:" + goodsdata.GoodsID);
                        continue;
                    }
                    if (DataTableManager.Get<ConfigGoods>().EQUIP_HEAD_CATEGORY == node.Categoriy)
                    {
                        // ResName is used as a format string whose {0} becomes "f" for any
                        // non-zero SexID and "m" for 0. For example, "h_{0}.unity3d" with SexID 0
                        // gives "h_m", which the Head setter stores as "Equip/h_m".
                        profile.Head = string.Format(node.ResName, profile.SexID != 0 ? "f" : "m").Replace(".unity3d", string.Empty);
                    }
                    else if (DataTableManager.Get<ConfigGoods>().EQUIP_BODY_CATEGORY == node.Categoriy)
                    {
                        profile.Body = string.Format(node.ResName, profile.SexID != 0 ? "f" : "m").Replace(".unity3d", string.Empty);
                    }
                    else if (DataTableManager.Get<ConfigGoods>().EQUIP_WEAPON_CATEGORY == node.Categoriy)
                    {
                        // Weapon resource names are not formatted by sex, and they get the
                        // "Equip/" prefix here because the setter adds none.
                        string weapon = string.Format("Equip/{0}", node.ResName.Replace(".unity3d", string.Empty));
                        WeaponList.Add(weapon);
                    }
                }
                profile.Weapon = WeaponList;
            }
        }

        //默认装备装备
        private static void ParseDefaultEquipment(string[] equipList, RoleModelProfile profile)
        {
            // Entries are matched by substring: one containing "head" fills Head and is not tested
            // for "chest". Any other entry is ignored, and the setters skip parts already set.
            foreach (string defualt in equipList)
            {
                if (defualt.Contains("head"))
                {
                    profile.Head = defualt;
                    continue;
                }
                if (defualt.Contains("chest"))
                {
                    profile.Body = defualt;
                    continue;
                }
            }
        }
        //默认武器装备
        private static void ParseDefualtWeapon(string[] weaponList, RoleModelProfile profile)
        {
            // A null or empty default list leaves the weapon slot unchanged.
            if (weaponList == null || weaponList.Length <= 0)
            {
                return;
            }
            List<string> WeaponList = new List<string>();
            for (int i = 0; i < weaponList.Length; i++)
            {
                // Empty entries are dropped, and the rest get the "Equip/" prefix the Weapon
                // setter does not add.
                if (weaponList[i] != string.Empty)
                {
                    WeaponList.Add("Equip/" + weaponList[i]);
                }
            }
            profile.Weapon = WeaponList;
        } 
        #endregion
    }
}
