/*
 * Records monster IDs met on drama-copy maps and tears down world objects when called. TryRecord
 * stores an ID only while the current map's UI class is DramaCopy and reports whether it did.
 * ClearMonster destroys each NPC's game object and world entry, then every role except the
 * player's own. Each of the two passes has its own try block, so a failure is logged instead of
 * being thrown.
 */
using System;
using System.Collections.Generic;
using TeldeRia.Client.GameObjects;
using TeldeRia.Client.Kernel;
using TeldeRia.Client.Scene;
using TeldeRia.Common.Data;
using TeldeRia.Common.Enum;

namespace TeldeRia.Client.ResManager
{
    public class PlanesMonsterManager
    {
        private static PlanesMonsterManager _Instance;

        /// <summary>
        /// IDs from TryRecord and RecordMonsterID, kept in call order with duplicates.
        /// </summary>
        private List<int> _MonsterIDs;

        private PlanesMonsterManager()
        {
            _MonsterIDs = new List<int>();
        }

        public static PlanesMonsterManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new PlanesMonsterManager();
                }
                return _Instance;
            }
        }

        /// <summary>
        /// Returns true only when the ID was stored, so callers can tell whether the map was a
        /// DramaCopy one.
        /// </summary>
        public bool TryRecord(int monsterID)
        {
            SceneUIClasses scene = GameGlobal.GetMapSceneUIClass(GameGlobal.Data.roleData.MapCode);

            if (SceneUIClasses.DramaCopy == scene)
            {
                RecordMonsterID(monsterID);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds the ID unconditionally, without the scene check in TryRecord.
        /// </summary>
        public void RecordMonsterID(int monsterID)
        {
            _MonsterIDs.Add(monsterID);
        }

        /// <summary>
        /// Removes all NPCs and all other players' roles from the world. _MonsterIDs is neither
        /// read nor cleared here.
        /// </summary>
        public void ClearMonster()
        {
            var npcs = WorldSystem.Instance.Npcs;
            try
            {
                // NPC values are copied first because RemoveNpc changes the collection, which
                // would break a direct foreach over it.
                var tempList = new List<NpcInfo>();

                foreach (var kv in npcs)
                {
                    tempList.Add(kv.Value);
                }

                foreach (var npc in tempList)
                {
                    var MyNpc = WorldSystem.Instance.NpcMgr.GetNpcInfo(npc.Id);
                    // NPCs of type CaiJi are also removed from NPCResManager before their object
                    // is destroyed.
                    if (MyNpc.NpcType == (uint)NpcTypeEnum.CaiJi)
                        NPCResManager.Instance.RemoveOneNPC(npc.Id);
                    GameSystem.DestroyGameObject(npc.Id);
                    WorldSystem.Instance.NpcMgr.RemoveNpc(npc.Id);
                }
            }
            catch (Exception e)
            {
                // An exception ends the NPC pass where it occurred and leaves the remaining NPCs
                // in place. The role pass below still runs.
                NKDebugTool.LogException(e);
            }

            var roles = WorldSystem.Instance.Roles;
            try
            {
                var tempList = new List<RoleInfo>();

                foreach (var kv in roles)
                {
                    tempList.Add(kv.Value);
                }

                foreach (var role in tempList)
                {
                    // The local player's role is skipped, so only other roles are destroyed.
                    if (role.Id == GameGlobal.Data.RoleID)
                    {
                        continue;
                    }

                    // The game object is destroyed before RoleMgr drops the entry, the same order
                    // used for NPCs.
                    GameSystem.DestroyGameObject(role.Id);
                    WorldSystem.Instance.RoleMgr.RemoveUser(role.Id);
                }
            }
            catch (Exception e)
            {
                NKDebugTool.LogException(e);
            }
        }
    }
}
