/*
 * Creates NPC and monster records and indexes them by id, recycling removed ones through a bounded
 * queue. AddNpc and AddMonster get a record from NewNpcInfo, which reuses a queued one after Reset
 * and InitId or builds a new one, fill it from table or server data, and pass it to Place. Place
 * copies in whatever scene context is set at that moment, so SetSceneContext must come first; it
 * then sets position and facing and stores the record. RemoveNpc requeues a record only while the
 * queue is below the pool size.
 */
using System.Collections.Generic;
using TeldeRia.Common.Data;

namespace TeldeRia.Client.GameObjects
{
    /// <summary>
    /// The NPCs and monsters in the scene by id: an NPC's id is its table id plus 0x60000000, a
    /// monster's is the id the server gave it.
    /// </summary>
    public sealed class NpcManager
    {
        /// <summary>
        /// For example, table id 25 becomes 0x60000019, that is 1610612761.
        /// </summary>
        private const int c_NpcIdBase = 0x60000000;

        private Dictionary<int, NpcInfo> m_Npcs = new Dictionary<int, NpcInfo>();
        private Queue<NpcInfo> m_UnusedNpcs = new Queue<NpcInfo>();
        private int m_PoolSize;
        private SceneContextInfo m_SceneContext;

        public NpcManager(int poolSize)
        {
            m_PoolSize = poolSize;
        }

        public Dictionary<int, NpcInfo> Npcs
        {
            get { return m_Npcs; }
        }

        public void SetSceneContext(SceneContextInfo context)
        {
            m_SceneContext = context;
        }

        public NpcInfo AddNpc(int resId, ScriptRuntime.Vector3 pos, NPCRole npcRole, float dir)
        {
            NpcInfo npc = NewNpcInfo(c_NpcIdBase + resId);
            npc.LoadNpcData(resId);
            npc.npcRole = npcRole;
            // An NPC has no fight: it stands alive (the scene takes out a dead one).
            npc.Hp = npc.HpMAX = 1;
            return Place(npc, pos, dir);
        }

        public NpcInfo AddMonster(MonsterData monsterData, ScriptRuntime.Vector3 pos, bool isNeedGuide)
        {
            NpcInfo npc = NewNpcInfo(monsterData.RoleID);
            npc.LoadData(monsterData);
            npc.Hp = (int)monsterData.LifeV;
            npc.HpMAX = (int)monsterData.MaxLifeV;
            npc.isNeedGuide = isNeedGuide;
            npc.createTick = TeldeRia.Util.TimeManager.GetCorrectLocalTimeTick();
            return Place(npc, pos, 0);
        }

        private NpcInfo Place(NpcInfo npc, ScriptRuntime.Vector3 pos, float dir)
        {
            npc.SceneContext = m_SceneContext;
            npc.MovementStateInfo.SetPosition(pos.X, pos.Y, pos.Z);
            npc.MovementStateInfo.SetFaceDir(dir);
            // Assigning by key overwrites an entry with the same id, so adding an id twice keeps
            // only the newer record.
            m_Npcs[npc.Id] = npc;
            return npc;
        }

        private NpcInfo NewNpcInfo(int id)
        {
            if (m_UnusedNpcs.Count == 0)
                return new NpcInfo(id);
            NpcInfo npc = m_UnusedNpcs.Dequeue();
            npc.Reset();
            npc.InitId(id);
            return npc;
        }

        public NpcInfo GetNpcInfo(int id)
        {
            NpcInfo npc;
            m_Npcs.TryGetValue(id, out npc);
            return npc;
        }

        /// <summary>The first NPC or monster made from this table id.</summary>
        public NpcInfo GetNpcInfoByTypeId(int typeId)
        {
            // Dictionary order is not defined, so when several records share a table id, which one
            // is returned is not fixed.
            foreach (NpcInfo npc in m_Npcs.Values)
            {
                if (npc.LinkId == typeId)
                    return npc;
            }
            return null;
        }

        public void RemoveNpc(int id)
        {
            NpcInfo npc;
            if (!m_Npcs.TryGetValue(id, out npc))
                return;
            m_Npcs.Remove(id);
            // A pool size of 0 pools nothing; records past the limit are left to the garbage
            // collector.
            if (m_UnusedNpcs.Count < m_PoolSize)
                m_UnusedNpcs.Enqueue(npc);
        }

        public void Reset()
        {
            // The pool is emptied too, so the next adds build new records.
            m_Npcs.Clear();
            m_UnusedNpcs.Clear();
        }
    }
}
