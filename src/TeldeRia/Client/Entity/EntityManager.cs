/*
 * Creates, looks up and destroys the view objects for roles, pets and NPCs through a single shared
 * instance. Each view is stored on its info object (m_view, read back as View), which the world or
 * game system holds, and this class has no fields besides its instance. Lookups go through the
 * info object and return null when it is missing. The role and pet create methods follow one
 * order: build the view if absent, fetch it back by id, set its sprite type, then load it with
 * names, colours, life and movement values.
 */
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Common;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;
using TeldeRia.Util;
using UnityEngine;

namespace TeldeRia.Client.Entity
{
	public sealed class EntityManager
	{
		// 对象实例
		private static EntityManager s_instance_ = new EntityManager();

		/// <summary>
		/// 构造函数
		/// </summary>
		private EntityManager()
		{
		}

		/// <summary>
		/// 对象实例
		/// </summary>
		public static EntityManager Instance
		{
			get { return s_instance_; }
		}

		// 初始化管理器
		internal void Init()
		{
		}

		// 释放管理器
		internal void Release()
		{
		}

		#region 角色信息管理

		internal void ChangePlayerSelfView(int objId, string modle)
        {
            RoleInfo roleinfo = WorldSystem.Instance.RoleMgr.GetRoleInfo(objId);
		}

        /// <summary>
        /// Loads the local player's view. Most values come from GameGlobal.Data, while occupation
        /// and move speed come from the role info. The view is named "Leader" and gets
        /// GameGlobal.Data.RoleID rather than objId as its id. When BHZhiWu &gt; 0, the first name
        /// line is BHName, then the "•" text, then the GetBHZhiWu text; otherwise it is BHName
        /// alone.
        /// </summary>
        internal void CreatePlayerSelfView(int objId, float dir)
        {
            CreateRoleView(objId,dir);
            RoleView RoleView = GetRoleViewById(objId);

            RoleInfo roleinfo = WorldSystem.Instance.GetRoleInfo(objId);

            RoleView.ObjectInfo.SpriteType = TeldeRia.Common.Enum.GSpriteTypes.Leader;
            RoleView.LoadCharacterView(GameGlobal.Data.RoleID, GameGlobal.Data.RoleSex, "Leader",
                GameGlobal.Data.roleData.BHZhiWu > 0 ? StringUtils.substitute("{0}{1}{2}", GameGlobal.Data.roleData.BHName, GameGlobal.GetLang("•"), GameGlobal.GetBHZhiWu(GameGlobal.Data.roleData.BHZhiWu)) : GameGlobal.Data.roleData.BHName,
                GameGlobal.Data.roleData.OtherName,
                GameGlobal.Data.roleData.SwornBrotherName, GameGlobal.Data.roleData.SwornBrotherNameColor, GameGlobal.Data.roleData.RoleName,
                roleinfo.Occupation, -1, GameGlobal.Data.FactionBrushColor, GameGlobal.Data.OtherNameBrushColor, GameGlobal.Data.SnameBrushColor,
                GameGlobal.Data.roleData.LifeV, GameGlobal.Data.roleData.PKMode, GameGlobal.Data.roleData.PKValue, -1, GameGlobal.Data.roleData.BodyCode,
                GameGlobal.Data.roleData.WeaponCode, GameGlobal.Data.LifeTotalWidth, roleinfo.MoveSpeed, GameGlobal.Data.roleData.Faction);

            if (RoleView != null)
            {
            }
        }

        /// <summary>
        /// HP, energy and buffs are copied into the role info before the view loads, and a null
        /// BufferDataList is skipped. The view name is "Role_" plus RoleID, so RoleID 1001 gives
        /// "Role_1001", while objId is passed as the view's id.
        /// </summary>
        public void CreateOtherPlayerSelfView(RoleData roleData, int objId)
        {
            CreateRoleView(objId);
            RoleView RoleView = GetRoleViewById(objId);

            RoleInfo roleinfo = WorldSystem.Instance.GetRoleInfo(objId);
            roleinfo.Hp = roleData.LifeV;
            roleinfo.HpMAX = roleData.MaxLifeV;

            roleinfo.Energy = roleData.MagicV;
            roleinfo.EnergyMAX = roleData.MaxMagicV;


            RoleView.ObjectInfo.SpriteType = GSpriteTypes.Other;
            if (roleData.BufferDataList != null)
            {
                foreach (BufferData buffdata in roleData.BufferDataList)
                {
                    roleinfo.AddBuff(buffdata, false);
                }
            }
            string rolename = StringUtils.substitute("Role_{0}", roleData.RoleID);
            RoleView.LoadCharacterView(objId, roleData.RoleSex, rolename, 
                roleData.BHZhiWu > 0 ? StringUtils.substitute("{0}{1}{2}", roleData.BHName, GameGlobal.GetLang("•"), GameGlobal.GetBHZhiWu(roleData.BHZhiWu)) : roleData.BHName,
                roleData.OtherName, roleData.SwornBrotherName, roleData.SwornBrotherNameColor, roleData.RoleName,
                roleinfo.Occupation, -1, GameGlobal.Data.FactionBrushColor, GameGlobal.Data.OtherNameBrushColor, GameGlobal.Data.SnameBrushColor,
                roleData.LifeV, roleData.PKMode, roleData.PKValue, -1, roleData.BodyCode,
                roleData.WeaponCode, GameGlobal.Data.LifeTotalWidth, roleinfo.MoveSpeed, roleData.Faction);
        }

        /// <summary>
        /// The pet info and view are keyed by the owner's role id. Only the view name comes from
        /// petdata ("pet_" + DbID, so DbID 57 gives "pet_57"). The other load values come from
        /// petsinfo.PetData.
        /// </summary>
        public void CreatePetSelfView(PetClientData petdata, int roleid)
        {
            CreatePetView(roleid);
            PetsView petview = GetRolePetViewById(roleid); 

            PetsInfo petsinfo = WorldSystem.Instance.GetRolePetInfo(roleid);

            petview.ObjectInfo.SpriteType = GSpriteTypes.Pet;

            //宠物名前
            string name = "pet_" + petdata.DbID.ToString();

            petview.LoadPetCharacterView(petsinfo.PetData.DbID, petsinfo.PetData.gender, name, petsinfo.PetData.PetName, 
                petsinfo.PetData.MaxHP, 0, GameGlobal.Data.LifeTotalWidth, petsinfo.MoveSpeed);
        }
        /// <summary>
        /// Reads the role info from GameSystem.Instance, whereas the lookups below use
        /// WorldSystem.Instance. Does nothing when the info is missing or already has a view, so a
        /// repeated call keeps the existing view. The default dir is π/2 as a float.
        /// </summary>
        internal void CreateRoleView(int objId ,float dir = 1.5707964f)
        {
            RoleInfo roleinfo = GameSystem.Instance.GetRoleInfo(objId);
            if (roleinfo != null && (roleinfo.View == null))
            {
                roleinfo.m_view = new RoleView();
                roleinfo.View.Create(roleinfo, dir);
            }
        }
        internal void CreatePetView(int roleid)
        {
            PetsInfo petsinfo = GameSystem.Instance.GetRolePetInfo(roleid);
            if (petsinfo != null && (petsinfo.View == null))
            {
                petsinfo.m_view = new PetsView();
                petsinfo.View.Create(petsinfo);
            }
        }
        #endregion

        #region NPC信息管理
		/// <summary>
		/// Unlike the role and pet versions, this assigns a new NpcView whenever the info exists,
		/// with no check for an existing one. SyncGameNpcInfo runs even when no info was found.
		/// </summary>
		public void CreateNpcView(int objId)
		{
			NpcInfo npcInfo = WorldSystem.Instance.NpcMgr.GetNpcInfo(objId);
			if (npcInfo != null)
			{
				npcInfo.m_view = new NpcView();
				NKDebugTool.Log("++++通知显示NPC++SetNewNpc+++4+++" + objId);
				npcInfo.View.Create(npcInfo);
			}

            WorldSystem.Instance.SyncGameNpcInfo(objId);
		}

		/// <summary>
		/// 根据Id查找NPC视图层对象
		/// </summary>
		/// <param name="npcInfoId"></param>
		/// <returns></returns>
		internal NpcView GetNpcViewById(int npcInfoId)
		{
			NpcInfo npcInfo = WorldSystem.Instance.GetNpcInfo(npcInfoId);
			if (npcInfo == null)
				return null;
			return npcInfo.View;
		}

		/// <summary>
		/// 通知角色销毁
		/// </summary>
		/// <param name="npcInfoId"></param>
		internal void DestroyNpcView(int npcInfoId)
		{
			NpcView npcView = GetNpcViewById(npcInfoId);
			if (npcView != null)
			{
				npcView.Destroy();
			}
		}
		#endregion

		#region 角色信息管理
		/// <summary>
		/// 根据Id查找角色视图层对象
		/// </summary>
		/// <param name="userInfoId"></param>
		/// <returns></returns>
		internal RoleView GetRoleViewById(int userInfoId)
		{
            RoleInfo roleInfo = WorldSystem.Instance.GetRoleInfo(userInfoId);
			if (roleInfo == null)
				return null;
			return roleInfo.View;
		}
        internal PetsView GetRolePetViewById(int roleid)
        {
            PetsInfo petInfo = WorldSystem.Instance.GetRolePetInfo(roleid);
            if (petInfo == null)
                return null;
            return petInfo.View;
        }

		/// <summary>
		/// 根据Id获取角色、Npc、Pet任意一种View
		/// </summary>
		/// <param name="objId"></param>
		/// <returns></returns>
		internal CharacterView GetCharacterViewById(int objId)
		{
            // Tries role, then pet, then NPC, and returns the first non-null view, so a role with
            // a given id hides a pet or NPC with the same id. The profiler sample is ended on
            // every path because nothing returns between begin and end.
            NDKSporeMgr.Instance.ProfierBeginSample("GetCharacterViewById");
			CharacterView charView = GetRoleViewById(objId);
			if (charView == null)
			{
				charView = GetRolePetViewById(objId);
			}
			if (charView == null)
			{
				charView = GetNpcViewById(objId);
			}
            NDKSporeMgr.Instance.ProfierEndSample();
			return charView;
		}
		#endregion

		#region 角色信息管理
		/// <summary>
		/// 通知角色销毁
		/// </summary>
		/// <param name="userInfoId"></param>
		internal void DestroyRoleView(int userInfoId)
        {
            // A missing info or view makes this a no-op, as in the pet and NPC destroy methods.
            RoleView roleView = GetRoleViewById(userInfoId);
			if (roleView != null)
			{
                roleView.Destroy();
			}
		}
        internal void DestroyPetView(int rolid)
        {
            PetsView petView = GetRolePetViewById(rolid);
            if (petView != null)
            {
                petView.Destroy();
            }
        }
		#endregion
	}
}
